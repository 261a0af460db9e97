/*
 * A battle-preparation panel that holds one slot per army type and shows the soldiers, military
 * power and food chosen for a battle. OnAwake builds a dictionary of the slots, keyed by each
 * slot's army type, and routes every slot click and the food-button click to a single registered
 * listener. InitializeContents binds all slots to a castle and resets the selection and food to
 * zero. Later calls such as UpdateSlotContents(type, soldiers, commander) change one slot and then
 * redraw the totals. The food value is stored here and checked against what BattleManager says the
 * selected soldiers need.
 */
#region Using
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

#endregion Using

public class BattlePrepareCardController : XMonoObject
{
    public interface EventListener
    {
        void BattlePrepareCardController_Event_SlotSelected(BattlePrepareCardController controller, ArmyInfo slotArmyInfo);

        void BattlePrepareCardController_Event_FoodButtonSelected(BattlePrepareCardController controller);
    }

    /// <summary>
    /// Set in OnAwake, so it refers to the instance that woke most recently.
    /// </summary>
    public static BattlePrepareCardController Current;

    public GameObject[] slotObjectArray;

    /// <summary>
    /// Filled with Dictionary.Add, so two slot objects with the same armyType raise an exception
    /// during OnAwake.
    /// </summary>
    private Dictionary<ArmyInfo.Type, BattlePrepareCardSlot> slotDictionary;

    private EventListener eventListener;

    public int food { get; private set; }

    protected override void OnAwake()
    {
        base.OnAwake();

        Current = this;

        slotDictionary = new Dictionary<ArmyInfo.Type, BattlePrepareCardSlot>();
        foreach (var item in slotObjectArray)
        {
            BattlePrepareCardSlot slot = item.GetComponent<BattlePrepareCardSlot>();

            // The lambda captures this iteration's slot and reads eventListener only when the
            // click happens, so registering the listener after Awake is enough.
            slot.transform.GetComponent<Button>().onClick.AddListener(() =>
            {
                eventListener.BattlePrepareCardController_Event_SlotSelected(this, slot.armyInfo);
            });
            
            // 무조건 추가
            slotDictionary.Add(slot.armyType, slot);
        }

        // 식량 버튼 추가
        transform.FindChild("ButtonFood").GetComponent<Button>().onClick.AddListener(() =>
        {
            eventListener.BattlePrepareCardController_Event_FoodButtonSelected(this);
        });

        // The panel starts hidden, and Open shows it.
        Active(false);
    }

    public void RegisterEventListener(EventListener eventListener)
    {
        this.eventListener = eventListener;
    }

    public void Open()
    {
        Active(true);
    }
    
    public void Close()
    {
        // Returns early when the panel is already hidden.
        if (Active() == false)
            return;
        
        Active(false);
    }

    public void InitializeContents(CastleController castleController)
    {
        // 예상 치못한 active 호출을 막음
        bool isActive = Active();
        // The panel's earlier active state is saved here and restored at the end, so a hidden
        // panel stays hidden after it is set up.
        if (isActive == false) Active(true);

        // 슬롯 값 초기화
        foreach (BattlePrepareCardSlot slot in slotDictionary.ValuesToList())
        {
            slot.InitializeContentes(castleController);
        }

        // 부대와 식량 출력
        UpdateSoldiersContents();
        // Uses the overload that stores the value, so food is reset to 0 along with the slots.
        UpdateFoodContent(0);

        // 예상 치못한 active 호출을 막음
        if (isActive == false) Active(false);
    }

    public void UpdateContents()
    {
        UpdateSlotContents();
        UpdateSoldiersContents();
        UpdateFoodContent();
    }

    public void UpdateSlotContents()
    {
        foreach (BattlePrepareCardSlot slot in slotDictionary.ValuesToList())
        {
            slot.UpdateContents();
        }
    }

    /// <summary>
    /// The indexer throws KeyNotFoundException if no slot exists for the type. After the slot is
    /// updated, the soldier, power and food totals are redrawn to match it.
    /// </summary>
    public void UpdateSlotContents(ArmyInfo.Type type, int soldiers, int commanderIdentifier)
    {
        BattlePrepareCardSlot slot = slotDictionary[type];
        slot.UpdateContents(soldiers, commanderIdentifier);

        UpdateSoldiersContents();
        UpdateFoodContent();
    }

    public void UpdateSoldiersContents()
    {
        transform.FindChild("TotalSoldiers").GetComponent<Text>().text = string.Format("Soldiers  :  {0}", TotalArmyAmount());

        // Power counts only slots that hold soldiers, and the value is truncated to int for
        // display.
        transform.FindChild("TotalPower").GetComponent<Text>().text = string.Format("Military Power  :  {0}", (int)ArmyInfo.Power(GetArmyInfoList(true), true));
    }

    public void UpdateFoodContent()
    {
        int armyAmount = ArmyInfo.TotalAmount(GetArmyInfoList(true));
        Text textFood = transform.FindChild("ButtonFood").transform.FindChild("Food").GetComponent<Text>();

        // The text is drawn in a fixed RGB color when the food is enough and in red otherwise. The
        // required amount shown comes from the soldiers of non-empty slots only.
        if (BattleManager.FoodIsEnoughForBattle(armyAmount, food))
            textFood.color = XColorHelper.Create(60f / 255f, 73f / 255f, 163f / 255f);
        else
            textFood.color = Color.red;

        textFood.text = string.Format("Food  :  {0} / {1}", food, BattleManager.FoodNeededForBattle(armyAmount));
    }

    public void UpdateFoodContent(int food)
    {
        this.food = food;
        UpdateFoodContent();
    }

    public ArmyInfo GetArmyInfo(ArmyInfo.Type type)
    {
        // Passes every slot's info, empty slots included, and returns element 0 of the list that
        // ArmyInfo.CreateArmyInfoList builds for the type.
        return ArmyInfo.CreateArmyInfoList(GetArmyInfoList(false), type)[0];
    }

    public int TotalArmyAmount()
    {
        return ArmyInfo.TotalAmount(GetArmyInfoList(true));
    }

    public List<ArmyInfo> GetArmyInfoList(bool withSoldiersOnly)
    {
        List<ArmyInfo> result = new List<ArmyInfo>();

        foreach (BattlePrepareCardSlot slot in slotDictionary.ValuesToList())
        {
            // With withSoldiersOnly false, every slot is returned. With true, only slots whose
            // amount is above 0 are returned. The order follows ValuesToList.
            if (withSoldiersOnly == false || slot.armyInfo.amount > 0)
                result.Add(slot.armyInfo);
        }
        return result;
    }

    public List<int> CommanderIdentifierList()
    {
        // Reads commander identifiers from all slots, including slots with no soldiers.
        return ArmyInfo.CommanderIdentifierList(GetArmyInfoList(false));
    }
}
