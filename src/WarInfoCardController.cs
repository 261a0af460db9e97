/*
 * A two-slot comparison card. One Open overload shows the attacking and defending groups of a
 * battle, with their soldiers and power. The other previews a troop move: the sender's totals
 * minus the moved armies and the receiver's totals plus them. SetContents fills one slot with a
 * name, the lord's face, and either the lord's name and flag or "Local ruler" with the flag
 * hidden. The card starts hidden, and each Open shows it again.
 */
#region Using
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
#endregion Using

public class WarInfoCardController : XMonoObject
{
    public static WarInfoCardController Current;

    protected override void OnAwake()
    {
        base.OnAwake();

        Current = this;

        Close();
    }

    public void Open(BattleManager battleManager)
    {
        Active(true);

        // Slot0 always shows the attacker and Slot1 the defender. Group power is truncated to int.
        SetContents(transform.FindChild("Slot0").transform, "Attacker", battleManager.castleAttacker.heroLordIdentifier, battleManager.GetBattleUnitGroupAttacker().ArmyAmount(), (int)battleManager.GetBattleUnitGroupAttacker().Power());
        SetContents(transform.FindChild("Slot1").transform, "Defender", battleManager.castleDefender.heroLordIdentifier, battleManager.GetBattleUnitGroupDefender().ArmyAmount(), (int)battleManager.GetBattleUnitGroupDefender().Power());
    }

    public void Open(CastleController castleControllerArmySender, CastleController castleControllerArmyReceiver, List<ArmyInfo> armyMoveList)
    {
        Active(true);

        // Example: a sender with 500 soldiers moving 200 shows 300, and a receiver with 100 shows
        // 300. Power is adjusted the same way, using ArmyInfo.Power with false as its second
        // argument.
        int amoutArmySender = castleControllerArmySender.castleInfo.ArmyAmount() - ArmyInfo.TotalAmount(armyMoveList);
        float powerArmySender = castleControllerArmySender.castleInfo.ArmyPower() - ArmyInfo.Power(armyMoveList, false);
        SetContents(transform.FindChild("Slot0").transform, castleControllerArmySender.castleInfo.baseInfo.name, castleControllerArmySender.castleInfo.heroLordIdentifier, amoutArmySender, (int)powerArmySender);

        int amoutArmyReceiver = castleControllerArmyReceiver.castleInfo.ArmyAmount() + ArmyInfo.TotalAmount(armyMoveList);
        float powerArmyReceiver = castleControllerArmyReceiver.castleInfo.ArmyPower() + ArmyInfo.Power(armyMoveList, false);
        SetContents(transform.FindChild("Slot1").transform, castleControllerArmyReceiver.castleInfo.baseInfo.name, castleControllerArmyReceiver.castleInfo.heroLordIdentifier, amoutArmyReceiver, (int)powerArmyReceiver);
    }

    public void Close()
    {
        Active(false);
    }

    private void SetContents(Transform slotTransform, string name, int heroLordIdentifier, int armyAmount, int power)
    {
        slotTransform.FindChild("Name").GetComponent<Text>().text = name;
        // The face is requested even for the no-lord identifier.
        slotTransform.FindChild("LordFace").GetComponent<Image>().sprite = HeroSpriteManager.Current.HeroSprite(heroLordIdentifier);

        // HeroInfo.HeroIdentifierNone marks a castle that has no lord.
        if (heroLordIdentifier != HeroInfo.HeroIdentifierNone())
        {
            slotTransform.FindChild("LordName").GetComponent<Text>().text = XSingletonMonoObject<ScriptHero>.Instance.Get(heroLordIdentifier).name;
            // The flag object is shown before its NationFlagController is turned on with the
            // lord's flag data.
            slotTransform.FindChild("Flag").gameObject.SetActive(true);

            slotTransform.FindChild("Flag").GetComponent<NationFlagController>().Active(true);
            slotTransform.FindChild("Flag").GetComponent<NationFlagController>().TurnOn(NationFlagManager.Current.GetFlagData(MapController.Current.gameInfo.GetLordInfo(heroLordIdentifier).flagIdentifier));
        }
        else
        {
            slotTransform.FindChild("LordName").GetComponent<Text>().text = "Local ruler";
            slotTransform.FindChild("Flag").gameObject.SetActive(false);
        }

        slotTransform.FindChild("TextSoldiers").GetComponent<Text>().text = armyAmount.ToString();
        slotTransform.FindChild("TextPower").GetComponent<Text>().text = power.ToString();
    }
}
