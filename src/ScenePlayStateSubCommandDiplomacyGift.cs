/*
 * Runs the gift command as a chain of sub-states. A castle ruled by the player picks a target
 * kingdom, a messenger hero and an amount of gold, then watches a horseman travel and a result
 * popup. A castle not ruled by the player gets the target, messenger and gold from the caller and
 * starts at the travel animation. Each step opens its UI in OnSubStateEnter and closes it in
 * OnSubStateExit, and MoveForwardNextSubState and MoveBackToPreviousSubState step through the enum
 * in order. The gift is applied and one action point spent only when moving forward out of
 * ShowResult.
 */
using System.Collections.Generic;
using UnityEngine;

public class ScenePlayStateSubCommandDiplomacyGift : ScenePlayFSMState
{
	/// <summary>
	/// Declaration order matters: forward and back navigation add or subtract one, so reordering or
	/// inserting members changes the flow.
	/// </summary>
	enum SubState
	{
		None, SelectTarget, SelectHero, SelectGold, ShowMoveAnimation, ShowResult
	}
	SubState subState;

	CastleController castleProcessing;
	List<CastleController> castleTargetCandidateList;
	CastleController castleTarget;
	/// <summary>
	/// Holds HeroInfo.HeroIdentifierNone() until a messenger slot is selected, and is reset each
	/// time SelectHero is entered.
	/// </summary>
	int heroMessengerIdentifier;
	/// <summary>
	/// Keeps the last positive value from the cost panel; a zero value leaves it unchanged and
	/// hides the confirm button instead.
	/// </summary>
	int gold;

	public override void OnStateEnter (params object[] args)
	{
		base.OnStateEnter (args);
		if (!(args [0] is CastleController))
		{
			Debug.LogError ("ScenePlayStateSubCommandDiplomacyGift : EnterState need first parameter as CastleController ");
			return;
		}
		castleProcessing = (CastleController)args [0];
		if (castleProcessing.castleInfo.RuledByPlayer())
		{
			// Targets are the castles of enemy kingdoms; starting from None makes the forward step
			// land on SelectTarget.
			castleTargetCandidateList = CastleManager.Current.CreateCastleControllerList (castleProcessing.castleInfo.CreateCastleListOfEnemyKingdom ());
			heroMessengerIdentifier = HeroInfo.HeroIdentifierNone ();
			subState = SubState.None;
			MoveForwardNextSubState ();
		}
		else
		{
			// The caller must pass the target CastleController, the messenger identifier and the
			// gold as ints in arguments 1 to 3, or the casts throw. Entering ShowMoveAnimation
			// directly skips every selection step, and with subState None there is no UI to exit.
			castleTarget = (CastleController)args [1];
			heroMessengerIdentifier = (int)args [2];
			gold = (int)args [3];
			subState = SubState.None;
			OnSubStateEnter (SubState.ShowMoveAnimation);
		}
	}

	public override void OnStateExit ()
	{
		base.OnStateExit ();
	}

	public override void OnStateCastleSelected (CastleController castleController)
	{
		base.OnStateCastleSelected (castleController);
		switch (subState)
		{
		case SubState.SelectTarget:
			if (castleTargetCandidateList.Contains (castleController))
			{
				// Any castle of an enemy kingdom is accepted, but the gift goes to that kingdom's
				// capital; a click outside the candidates backs out of the command.
				castleTarget = castleController.castleInfo.CapitalOfKingdom ().GetEventListenerAs<CastleController> ();
				MoveForwardNextSubState ();
			} else
			{
				MoveBackToPreviousSubState ();
			}
			break;
		case SubState.SelectHero:
			// While a messenger is being chosen, clicking another candidate switches the target to
			// that castle itself rather than its capital. SelectHero is then re-entered, which
			// redraws the lord card and clears the chosen messenger.
			if (castleTargetCandidateList.Contains (castleController))
			{
				castleTarget = castleController;
				OnSubStateExit ();
				OnSubStateEnter (SubState.SelectHero);
			}
			break;
		default:
			// Other sub-states treat a castle click like empty space: SelectGold steps back to
			// SelectHero, and the animation and result steps ignore it.
			OnStateEmptySpaceClicked ();
			break;
		}

	}

	public override void OnStateEmptySpaceClicked ()
	{
		base.OnStateEmptySpaceClicked ();
		// Once the horseman is moving or the result is shown, these inputs do nothing.
		if (subState == SubState.ShowMoveAnimation || subState == SubState.ShowResult)
		{
			return;
		}
		MoveBackToPreviousSubState ();
	}

	public override void OnStateBackButtonClicked ()
	{
		base.OnStateBackButtonClicked ();
		if (subState == SubState.ShowMoveAnimation || subState == SubState.ShowResult)
		{
			return;
		}
		MoveBackToPreviousSubState ();
	}

	void MoveBackToPreviousSubState ()
	{
		switch (subState)
		{
		// Exits the current UI and enters the previous enum member; for example, SelectGold (3)
		// goes to SelectHero (2). Only SelectTarget leaves the state.
		default:
			OnSubStateExit ();
			OnSubStateEnter (subState - 1);
			break;
		case SubState.SelectTarget:
			OnSubStateExit ();
			ReturnToPreviousState ();
			break;
		}
	}

	void MoveForwardNextSubState ()
	{
		switch (subState)
		{
		default:
			OnSubStateExit ();
			OnSubStateEnter (subState + 1);
			break;
		// The popup is closed first; then one action point is spent and the gift is sent to the
		// target castle's lord before returning.
		case SubState.ShowResult:
			OnSubStateExit ();
			castleProcessing.castleInfo.actionPoint--;
			castleProcessing.castleInfo.SendGift (castleTarget.castleInfo.heroLordIdentifier, heroMessengerIdentifier, gold);
			ReturnToPreviousState ();
			break;
		}
	}


	void OnSubStateEnter (SubState newState)
	{
		subState = newState;
		switch (subState)
		{
		case SubState.SelectTarget:
			MessageBarController.Current.Open ("Select kingdom");
			ButtonBackController.Current.Open ();
			castleProcessing.EnableCursor (CastleController.CursorColor.Blue, false);
			CastleManager.Current.EnableCastleCursor (CastleController.CursorColor.Yellow, true, castleTargetCandidateList);
			break;
		case SubState.SelectHero:
			heroMessengerIdentifier = HeroInfo.HeroIdentifierNone ();
			CommonScrollListController.Current.Open ("Select messenger");
			foreach (HeroInfo heroInfo in castleProcessing.castleInfo.CreateHeroInfoList())
			{
				CommonScrollListController.Current.AddHero (heroInfo.identifier).SetHighlight (ScriptDefinition.THEKING_HERO_ABILITY_TYPE.THEKING_HERO_ABILITY_TYPE_CHARM);
			}
			OtherLordInfoCardController.Current.Open (castleTarget.castleInfo.heroLordIdentifier, castleProcessing.castleInfo.heroLordIdentifier);
			ButtonBackController.Current.Open ();
			ButtonConfirmController.Current.Open ();
			CastleManager.Current.EnableCastleCursorWithLord (CastleController.CursorColor.Yellow, true, castleTarget.castleInfo.heroLordIdentifier);
			castleProcessing.EnableCursor (CastleController.CursorColor.Blue, false);
			break;
		case SubState.SelectGold:
			// The amount is capped at the smaller of the castle's gold and LordInfo.MaxGift(). For
			// example, 500 gold with a cap of 300 gives a range of 0 to 300.
			int maxValue = castleProcessing.castleInfo.parameterInfo.gold;
			if (maxValue > LordInfo.MaxGift ())
			{
				maxValue = LordInfo.MaxGift ();
			}
			// No confirm button is opened here; OnStateCostPanelValueChanged opens it once a
			// positive amount is chosen.
			CostPanelController.Current.Open ("How much gold?\nMax Gold : " + maxValue.ToString (), 0, 0, maxValue);
			CastleInfoCardController.Current.Open (castleProcessing);
			ButtonBackController.Current.Open ();
			CastleManager.Current.EnableCastleCursorWithLord (CastleController.CursorColor.Yellow, true, castleTarget.castleInfo.heroLordIdentifier);
			castleProcessing.EnableCursor (CastleController.CursorColor.Blue, false);
			break;
		case SubState.ShowMoveAnimation:
			MoveUnitOnMapManager.Current.Create (castleProcessing, castleTarget, MoveUnitOnMapController.Type.Horseman);
			CastleManager.Current.EnableCastleCursor (CastleController.CursorColor.Blue, false, castleProcessing.castleInfo.GetLord ().CreateCastleInfoList());
			CastleManager.Current.EnableCastleCursor (CastleController.CursorColor.Yellow, true, castleTarget.castleInfo.GetLord ().CreateCastleInfoList());
			break;
		case SubState.ShowResult:
			// A castle not ruled by the player gets no popup: the state advances at once, which
			// applies the gift.
			if (!castleProcessing.castleInfo.RuledByPlayer())
			{
				MoveForwardNextSubState();
			}
			else
			{
				EventPopupController.Current.Open (HeroSpriteManager.Current.HeroSprite (castleTarget.castleInfo.heroLordIdentifier), LordInfo.MessageWhenReceivedGift (), true, 10.0f, 17);
			}
			break;
		}
	}

	void OnSubStateExit ()
	{
		switch (subState)
		{
		case SubState.None:
			break;
		case SubState.SelectTarget:
			MessageBarController.Current.Close ();
			ButtonBackController.Current.Close ();
			CastleManager.Current.DisableCastleCursor ();
			break;
		case SubState.SelectHero:
			CommonScrollListController.Current.Close ();
			OtherLordInfoCardController.Current.Close ();
			ButtonBackController.Current.Close ();
			ButtonConfirmController.Current.Close ();
			CastleManager.Current.DisableCastleCursor ();
			break;
		case SubState.SelectGold:
			CastleInfoCardController.Current.Close ();
			CostPanelController.Current.Close ();
			ButtonBackController.Current.Close ();
			ButtonConfirmController.Current.Close ();
			CastleManager.Current.DisableCastleCursor ();
			break;
		case SubState.ShowMoveAnimation:
			CastleManager.Current.DisableCastleCursor ();
			break;
		case SubState.ShowResult:
			EventPopupController.Current.Close ();
			break;
		}
	}

	public override void OnStateCommonScrollListHeroSlotSelected (CommonScrollListController controller, CommonScrollSlotHero slot)
	{
		base.OnStateCommonScrollListHeroSlotSelected (controller, slot);
		// Only one messenger can be chosen: clicking the selected slot clears it, and clicking
		// another slot first deselects every slot.
		if (slot.selected)
		{
			slot.SetSelected (false);
			heroMessengerIdentifier = HeroInfo.HeroIdentifierNone ();
		}
		else
		{
			controller.SetAllSlotSelected (false);
			slot.SetSelected (true);
			heroMessengerIdentifier = slot.heroIdentifier;
		}
	}

	public override void OnStateMoveUnitOnMapFinished ()
	{
		base.OnStateMoveUnitOnMapFinished ();
		MoveForwardNextSubState ();
	}

	public override void OnStateCostPanelValueChanged (CostPanelController controller)
	{
		base.OnStateCostPanelValueChanged (controller);
		if (controller.value > 0)
		{
			gold = controller.value;
			ButtonConfirmController.Current.Open ();
		}
		else
		{
			ButtonConfirmController.Current.Close ();
		}
	}

	public override void OnStateButtonConfirmClicked (ButtonConfirmController controller)
	{
		base.OnStateButtonConfirmClicked (controller);
		// Confirm advances only from SelectHero to SelectGold, or from SelectGold to the
		// animation.
		if (subState == SubState.SelectGold || subState == SubState.SelectHero)
		{
			MoveForwardNextSubState ();
		}
	}

	public override void OnStateEventPopupControllerAutoClosed (EventPopupController controller)
	{
		base.OnStateEventPopupControllerAutoClosed (controller);
		// Auto-close and touch end the result step the same way, through the ShowResult case of
		// MoveForwardNextSubState.
		MoveForwardNextSubState ();
	}

	public override void OnStateEventPopupControllerTouched (EventPopupController controller)
	{
		base.OnStateEventPopupControllerTouched (controller);
		MoveForwardNextSubState ();
	}
}
