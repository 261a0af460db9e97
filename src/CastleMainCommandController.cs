/*
 * Creates one CastleMainCommandButton for each Command, taken from a child object named "Button"
 * plus the command, and shows only the subset that belongs to the current Type when opened.
 * Callers choose the subset with the static CurrentController(type) and then call Open. A click
 * plays the select sound and is passed to the single registered listener. Each static helper acts
 * on Current, the instance that woke last.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class CastleMainCommandController : XMonoObject
{
	public enum Type
	{
		CastleOwnedByPlayerRuledByPlayer,
		CastleOwnedByPlayerRuledByAI,
		CastleOwnedByEnemy,
	}

	public interface EventListener
	{
		void CastleMainCommandController_Event_ButtonClicked(CastleMainCommandController controller, CastleMainCommandButton.Command command);
	}

	public static CastleMainCommandController Current;

	/// <summary>
	/// Indexed by Type, so the rows follow the enum order. A castle owned and ruled by the player
	/// gets five commands. A castle ruled by the AI and an enemy castle get three each.
	/// </summary>
	private static readonly CastleMainCommandButton.Command[][] commandArrayOfType =
	{
		new CastleMainCommandButton.Command[] { CastleMainCommandButton.Command.Resource, CastleMainCommandButton.Command.Military, CastleMainCommandButton.Command.Hero, CastleMainCommandButton.Command.Diplomacy, CastleMainCommandButton.Command.Castle },
		new CastleMainCommandButton.Command[] { CastleMainCommandButton.Command.MilitaryInfo, CastleMainCommandButton.Command.HeroInfo, CastleMainCommandButton.Command.RuleDirectly },
		new CastleMainCommandButton.Command[] { CastleMainCommandButton.Command.InfoKingdom, CastleMainCommandButton.Command.InfoMilitary, CastleMainCommandButton.Command.InfoHero },
	};

	public Type type { get; private set; }

	private Dictionary<CastleMainCommandButton.Command, CastleMainCommandButton> buttonDictionary;

	private EventListener eventListener;

	#region XMonoObject

	protected override void OnAwake()
	{
		base.OnAwake();

		Current = this;

		// one child button a command, named "Button" + command
		buttonDictionary = new Dictionary<CastleMainCommandButton.Command, CastleMainCommandButton>();
		// Each Command needs a child with the matching name. When a child has no
		// CastleMainCommandButton, one is added at runtime, so the scene can hold plain buttons.
		foreach (CastleMainCommandButton.Command command in Enum.GetValues(typeof(CastleMainCommandButton.Command)))
		{
			GameObject buttonObject = transform.FindChildRecursively("Button" + command).gameObject;
			CastleMainCommandButton button = buttonObject.GetComponent<CastleMainCommandButton>();
			if (button == null)
			{
				button = buttonObject.AddComponent<CastleMainCommandButton>();
			}
			button.Initialize(this, command);
			buttonDictionary.Add(command, button);
		}

		Active(false);
	}

	#endregion

	#region Static

	public static CastleMainCommandController CurrentController(Type type)
	{
		// This only records the type; the visible buttons change on the next Open.
		Current.type = type;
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

		// The row is copied into a list so Contains can test membership. For example, with
		// CastleOwnedByEnemy only InfoKingdom, InfoMilitary and InfoHero stay active, and every
		// other button is hidden.
		List<CastleMainCommandButton.Command> commandList = new List<CastleMainCommandButton.Command>(commandArrayOfType[(int)type]);
		foreach (KeyValuePair<CastleMainCommandButton.Command, CastleMainCommandButton> pair in buttonDictionary)
		{
			pair.Value.gameObject.SetActive(commandList.Contains(pair.Key));
		}
	}

	public void Close()
	{
		Active(false);
	}

	#region UI OnClick Event

	public void OnCommandButtonClicked(CastleMainCommandButton.Command command)
	{
		AudioClipManager.Current.Play(AudioClipManager.AudioClipIdentifier.UISelect);

		if (eventListener != null)
		{
			eventListener.CastleMainCommandController_Event_ButtonClicked(this, command);
		}
	}

	#endregion
}
