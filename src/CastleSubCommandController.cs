/*
 * Creates one CastleSubCommandButton for each sub command, taken from a child named "Button" plus
 * the command. On Open it shows only the buttons whose command name starts with the chosen main
 * command followed by an underscore. The main command is set through the static CurrentController
 * before Open. A click plays the select sound and is passed to the single registered listener.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class CastleSubCommandController : XMonoObject
{
	public interface EventListener
	{
		void CastleSubCommandController_Event_ButtonClicked(CastleSubCommandController controller, CastleSubCommandButton.Command command);
	}

	public static CastleSubCommandController Current;

	public CastleMainCommandButton.Command mainCommand { get; private set; }

	private List<CastleSubCommandButton> buttonList;

	private EventListener eventListener;

	#region XMonoObject

	protected override void OnAwake()
	{
		base.OnAwake();

		Current = this;

		// one child button a command, named "Button" + command
		buttonList = new List<CastleSubCommandButton>();
		// Each enum value needs a child with the matching name. A missing button component is
		// added to that child.
		foreach (CastleSubCommandButton.Command command in Enum.GetValues(typeof(CastleSubCommandButton.Command)))
		{
			GameObject buttonObject = transform.FindChildRecursively("Button" + command).gameObject;
			CastleSubCommandButton button = buttonObject.GetComponent<CastleSubCommandButton>();
			if (button == null)
			{
				button = buttonObject.AddComponent<CastleSubCommandButton>();
			}
			button.Initialize(this, command);
			buttonList.Add(button);
		}

		Active(false);
	}

	#endregion

	#region Static

	public static CastleSubCommandController CurrentController(CastleMainCommandButton.Command mainCommand)
	{
		// This only records the main command; the visible set changes on the next Open.
		Current.mainCommand = mainCommand;
		return Current;
	}

	public static void CurrentControllerClose()
	{
		Current.Close();
	}

	public static void CurrentControllerRegisterEventListener(EventListener eventListener)
	{
		Current.eventListener = eventListener;
	}

	#endregion

	public void Open()
	{
		Active(true);

		foreach (CastleSubCommandButton button in buttonList)
		{
			// Buttons are filtered by the enum name prefix. For example, mainCommand Castle keeps
			// Castle_BuildFarm, Castle_BuildMarket, Castle_HoldFestival and Castle_Delegate. The
			// underscore stops "Military" from matching names that begin "MilitaryInfo". A main
			// command with no prefixed entries, such as RuleDirectly, leaves every button hidden.
			button.gameObject.SetActive(button.command.ToString().StartsWith(mainCommand.ToString() + "_"));
		}
	}

	public void Close()
	{
		Active(false);
	}

	#region UI OnClick Event

	public void OnCommandButtonClicked(CastleSubCommandButton.Command command)
	{
		AudioClipManager.Current.Play(AudioClipManager.AudioClipIdentifier.UISelect);

		if (eventListener != null)
		{
			eventListener.CastleSubCommandController_Event_ButtonClicked(this, command);
		}
	}

	#endregion
}
