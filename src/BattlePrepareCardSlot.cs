/*
 * One slot of the preparation panel for a single army type. It holds the ArmyInfo chosen for
 * battle and draws it next to the castle's stored army of the same type. InitializeContentes binds
 * the castle controller and clears the selection. UpdateContents(soldiers, commander) writes a new
 * selection and redraws it, copying training from the castle instead of taking it as input. The
 * parameterless UpdateContents reads castleController, so it only works after InitializeContentes
 * has run.
 */
#region Using
using UnityEngine;
using UnityEngine.UI;
#endregion Using

public class BattlePrepareCardSlot : XMonoObject
{
    public ArmyInfo armyInfo { get; private set; }

    /// <summary>
    /// Set on the object itself; the panel controller uses this value as the slot's dictionary key.
    /// </summary>
    public ArmyInfo.Type armyType;

    private CastleController castleController;

    protected override void OnAwake()
    {
        base.OnAwake();

        armyInfo = new ArmyInfo();
    }

    public void InitializeContentes(CastleController castleController)
    {
        this.castleController = castleController;

        // A new ArmyInfo replaces any earlier selection instead of resetting the old object.
        armyInfo = new ArmyInfo();
        // Zero soldiers and commander identifier 0, which UpdateContents draws as "No Commander".
        UpdateContents(0, 0);
    }

    public void UpdateContents()
    {
        // 성에 저장된 병력 정보를 가져온다.
        ArmyInfo castleArmyInfo = castleController.castleInfo.GetArmyInfo(armyType);

        // 이름 출력
        transform.FindChild("Name").GetComponent<Text>().text = ArmyInfo.ArmyName(armyType);
        // 훈련도 출력
        transform.FindChild("Training").GetComponent<Text>().text = string.Format("Training : {0}", castleArmyInfo.training);
        // 출정시킬 병사수 출력
        transform.FindChild("Soldiers").GetComponent<Text>().text = string.Format("Soldiers : {0} / {1}", armyInfo.amount, castleArmyInfo.amount);
        // 커맨더 페이스 출력
        transform.FindChild("CommanderFace").GetComponent<Image>().sprite = HeroSpriteManager.Current.HeroSprite(armyInfo.commanderIdentifier);
        // 커맨더 이름 출력
        if (armyInfo.commanderIdentifier == 0)
        {
            transform.FindChild("CommanderName").GetComponent<Text>().text = "No Commander";
            transform.FindChild("CommanderWar").GetComponent<Text>().text = "War : 0";
        }
        else
        {
            transform.FindChild("CommanderName").GetComponent<Text>().text = XSingletonMonoObject<ScriptHero>.Instance.Get(armyInfo.commanderIdentifier).name;
            transform.FindChild("CommanderWar").GetComponent<Text>().text =
                string.Format("War : {0}", XSingletonMonoObject<ScriptHero>.Instance.Get(armyInfo.commanderIdentifier).Ability(ScriptDefinition.THEKING_HERO_ABILITY_TYPE.THEKING_HERO_ABILITY_TYPE_WAR));
        }

        // 출력시킬 부대 출력
        transform.FindChild("Power").GetComponent<Text>().text = string.Format("Power : {0}", (int)armyInfo.Power(true, true));
    }

    public void UpdateContents(int soldiers, int commanderIdentifier)
    {
        ArmyInfo castleArmyInfo = castleController.castleInfo.GetArmyInfo(armyType);

        armyInfo.type = armyType;
        armyInfo.amount = soldiers;
        // Training is copied from the castle's army of the same type, never chosen by the player.
        armyInfo.training = castleArmyInfo.training;
        armyInfo.commanderIdentifier = commanderIdentifier;

        UpdateContents();
    }
}
