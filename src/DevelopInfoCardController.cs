/*
 * Shows a development preview card for one castle and one ScenePlayStateSubCommandDevelop.Type. It
 * displays the title, the castle name, the affected quantity with its current value, the cost, the
 * remaining gold, the commander and the new value. Open fills the fixed parts and starts with no
 * commander. UpdateVariableContents can then be called again whenever the commander, cost or new
 * value changes.
 */
using UnityEngine;
using UnityEngine.UI;

public class DevelopInfoCardController : XMonoObject
{
	public static DevelopInfoCardController Current;

	// in the order of ScenePlayStateSubCommandDevelop.Type
	private static readonly string[] titleArray = { "Military Training", "Build Castle Wall", "Build Farm", "Build Market", "Hold Festival" };
	/// <summary>
	/// Both arrays are indexed by Type and must keep its order, with five entries each.
	/// </summary>
	private static readonly string[] valueNameArray = { "Military Power", "Castle Wall", "Harvest", "Tax", "Loyalty" };

	private CastleController castleController;
	private ScenePlayStateSubCommandDevelop.Type type;

	#region XMonoObject

	protected override void OnAwake()
	{
		base.OnAwake();

		Current = this;

		Active(false);
	}

	#endregion

	public void Open(CastleController castleController, ScenePlayStateSubCommandDevelop.Type type, int cost, int newValue)
	{
		Active(true);

		this.castleController = castleController;
		this.type = type;

		SetText("Title", titleArray[(int)type]);
		SetText("TextCastle", castleController.castleInfo.baseInfo.name);
		SetText("TextValueName", valueNameArray[(int)type]);
		SetText("TextValue", CurrentValue().ToString());

		// The card always opens with no commander; callers choose one later through
		// UpdateVariableContents.
		UpdateVariableContents(HeroInfo.HeroIdentifierNone(), cost, newValue);
	}

	public void Close()
	{
		Active(false);
	}

	public void UpdateVariableContents(int heroCommanderIdentifier, int cost, int newValue)
	{
		// The none identifier shows "None"; any other identifier is looked up in ScriptHero for
		// its name.
		SetText("TextCommander", heroCommanderIdentifier == HeroInfo.HeroIdentifierNone() ? "None" : XSingletonMonoObject<ScriptHero>.Instance.Get(heroCommanderIdentifier).name);
		SetText("TextCost", cost.ToString());
		// Shows the gold left after paying the cost. This can be negative: gold 100 with cost 150
		// shows -50.
		SetText("TextGold", (castleController.castleInfo.parameterInfo.gold - cost).ToString());
		SetText("TextNewValue", newValue.ToString());
	}

	private int CurrentValue()
	{
		CastleInfo castleInfo = castleController.castleInfo;

		// Any Type not listed in the cases falls through to loyalty.
		switch (type)
		{
		case ScenePlayStateSubCommandDevelop.Type.MilitaryTraining:
			// Army power over the castle's army list is cast to int, so any fraction is dropped.
			return (int)ArmyInfo.Power(castleInfo.armyInfoList, false);
		case ScenePlayStateSubCommandDevelop.Type.MilitaryBuildCastleWall:
			return castleInfo.parameterInfo.castleWall;
		case ScenePlayStateSubCommandDevelop.Type.BuildFarm:
			return castleInfo.Harvest(false);
		case ScenePlayStateSubCommandDevelop.Type.BuildMarket:
			return castleInfo.Tax(false);
		}

		return castleInfo.parameterInfo.loyalty;
	}

	private void SetText(string childName, string text)
	{
		transform.FindChildRecursively(childName).GetComponent<Text>().text = text;
	}
}
