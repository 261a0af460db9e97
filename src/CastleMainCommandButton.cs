/*
 * A castle main-menu button that shows the label for its Command and reports clicks to the owning
 * CastleMainCommandController. Initialize must run before the first click, because OnButtonClicked
 * uses the controller that Initialize stores.
 */
using UnityEngine;
using UnityEngine.UI;

public class CastleMainCommandButton : XMonoObject
{
	public enum Command
	{
		Resource,
		Military,
		Hero,
		Diplomacy,
		Castle,
		MilitaryInfo,
		HeroInfo,
		RuleDirectly,
		InfoKingdom,
		InfoMilitary,
		InfoHero,
	}

	/// <summary>
	/// Indexed by the Command value, so the order must match the enum. For example, RuleDirectly
	/// (7) shows "Rule Directly". Two pairs of commands share a text: "Military Info" and "Hero
	/// Info".
	/// </summary>
	private static readonly string[] labelArray = { "Resource", "Military", "Hero", "Diplomacy", "Castle", "Military Info", "Hero Info", "Rule Directly", "Kingdom Info", "Military Info", "Hero Info" };

	public Command command { get; private set; }

	private CastleMainCommandController controller;

	#region XMonoObject

	protected override void OnAwake()
	{
		base.OnAwake();

		GetComponent<Button>().onClick.AddListener(OnButtonClicked);
	}

	#endregion

	public void Initialize(CastleMainCommandController controller, Command command)
	{
		this.controller = controller;
		this.command = command;

		GetComponentInChildren<Text>().text = labelArray[(int)command];
	}

	#region UI OnClick Event

	public void OnButtonClicked()
	{
		controller.OnCommandButtonClicked(command);
	}

	#endregion
}
