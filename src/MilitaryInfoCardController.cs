/*
 * Fills a card with one castle's military figures: the castle name, one row for each army type,
 * and the totals for soldiers, castle wall and power. It starts hidden, and Open shows and fills
 * it.
 */
using UnityEngine;
using UnityEngine.UI;

public class MilitaryInfoCardController : XMonoObject
{
	public static MilitaryInfoCardController Current;

	#region XMonoObject

	protected override void OnAwake()
	{
		base.OnAwake();

		Current = this;

		Active(false);
	}

	#endregion

	// a row a army type: Army0 .. Army2, each with Name, Amount, Training, Commander, Power
	public void Open(CastleController castleController)
	{
		Active(true);

		CastleInfo castleInfo = castleController.castleInfo;

		transform.FindChildRecursively("TextName").GetComponent<Text>().text = castleInfo.baseInfo.name;

		for (ArmyInfo.Type type = ArmyInfo.Type.Infantry; type < ArmyInfo.Type.Max; type++)
		{
			ArmyInfo armyInfo = castleInfo.GetArmyInfo(type);
			// Row objects are named from the enum value, so Infantry is "Army0". They must be
			// direct children of the card, because FindChild searches only one level down.
			Transform row = transform.FindChild("Army" + (int)type);
			row.FindChild("Name").GetComponent<Text>().text = armyInfo.ArmyName();
			row.FindChild("Amount").GetComponent<Text>().text = armyInfo.amount.ToString();
			row.FindChild("Training").GetComponent<Text>().text = armyInfo.training.ToString();
			// The commander's name comes from the hero table. "None" is shown when there is no
			// commander.
			row.FindChild("Commander").GetComponent<Text>().text = armyInfo.HasCommander() ? XSingletonMonoObject<ScriptHero>.Instance.Get(armyInfo.commanderIdentifier).name : "None";
			row.FindChild("Power").GetComponent<Text>().text = ((int)armyInfo.Power(true, true)).ToString();
		}

		transform.FindChildRecursively("TextSoldiers").GetComponent<Text>().text = castleInfo.ArmyAmount().ToString();
		transform.FindChildRecursively("TextCastleWall").GetComponent<Text>().text = castleInfo.parameterInfo.castleWall.ToString();
		transform.FindChildRecursively("TextPower").GetComponent<Text>().text = ((int)castleInfo.Power(true)).ToString();
	}

	public void Close()
	{
		Active(false);
	}
}
