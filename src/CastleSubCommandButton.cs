/*
 * A castle sub-menu button that shows the label for its Command and passes clicks to the owning
 * CastleSubCommandController. That controller must be set through Initialize before a click
 * arrives.
 */
using UnityEngine;
using UnityEngine.UI;

public class CastleSubCommandButton : XMonoObject
{
	// named "<main command>_<sub command>": the prefix is the CastleMainCommandButton.Command that shows it
	public enum Command
	{
		Resource_Send,
		Resource_Purchase,
		Resource_Sell,
		Resource_Hunt,
		Military_Fight,
		Military_Move,
		Military_Train,
		Military_Recruit,
		Military_BuildCastleWall,
		Military_Info,
		Hero_Scout,
		Hero_Move,
		Hero_Info,
		Diplomacy_Gift,
		Diplomacy_Ally,
		Diplomacy_CancelAlly,
		Diplomacy_Info,
		Castle_BuildFarm,
		Castle_BuildMarket,
		Castle_HoldFestival,
		Castle_Delegate,
	}

	/// <summary>
	/// Indexed by the Command value, so the array must keep the enum order and length: 21 labels
	/// for 21 commands. Some labels repeat. Military_Info, Hero_Info and Diplomacy_Info all show
	/// "Info", and Military_Move and Hero_Move both show "Move".
	/// </summary>
	private static readonly string[] labelArray = { "Send", "Purchase", "Sell", "Hunt", "Fight", "Move", "Train", "Recruit", "Build Castle Wall", "Info", "Scout", "Move", "Info", "Gift", "Ally", "Cancel Ally", "Info", "Build Farm", "Build Market", "Hold Festival", "Delegate" };

	public Command command { get; private set; }

	private CastleSubCommandController controller;

	#region XMonoObject

	protected override void OnAwake()
	{
		base.OnAwake();

		GetComponent<Button>().onClick.AddListener(OnButtonClicked);
	}

	#endregion

	public void Initialize(CastleSubCommandController controller, Command command)
	{
		this.controller = controller;
		this.command = command;

		// The label is set here rather than on awake, because the command is not known until the
		// controller assigns it.
		GetComponentInChildren<Text>().text = labelArray[(int)command];
	}

	#region UI OnClick Event

	public void OnButtonClicked()
	{
		controller.OnCommandButtonClicked(command);
	}

	#endregion
}
