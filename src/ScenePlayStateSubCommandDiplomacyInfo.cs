/*
 * Shows a lord's alliances. The processing castle's own kingdom is marked blue and allied castles
 * gray, and clicking an allied castle shows the lord of that kingdom's capital. SelectTarget and
 * ShowLord each open their UI in OnSubStateEnter and close it in OnSubStateExit. Back, empty space
 * or a click off the alliance steps back one sub-state, and from SelectTarget it leaves the state.
 * No game data is changed.
 */
using System.Collections.Generic;
using UnityEngine;

public class ScenePlayStateSubCommandDiplomacyInfo : ScenePlayFSMState
{
	/// <summary>
	/// Order matters: moving back subtracts one, so ShowLord returns to SelectTarget.
	/// </summary>
	enum SubState
	{
		None, SelectTarget, ShowLord
	}
	SubState subState;

	CastleController castleProcessing;
	List<CastleController> castleTargetCandidateList;
	CastleController castleClicked;

	public override void OnStateEnter (params object[] args)
	{
		base.OnStateEnter (args);
		if (args.Length != 1 || !(args [0] is CastleController))
		{
			Debug.LogError ("ScenePlayStateSubCommandDiplomacyInfo : EnterState need one parameter as CastleController ");
			return;
		}
		castleProcessing = (CastleController)args [0];
		// Candidates are the alliance castles of the processing castle's lord; starting from None
		// makes the forward step land on SelectTarget.
		castleTargetCandidateList = CastleManager.Current.CreateCastleControllerListAlliance (castleProcessing.castleInfo.heroLordIdentifier);
		subState = SubState.None;
		MoveForwardNextSubState ();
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
		// From ShowLord, a click on another allied castle re-enters ShowLord so the card and
		// yellow cursors switch to the new lord. The clicked castle is replaced by its kingdom's
		// capital.
		case SubState.ShowLord:
			if (castleTargetCandidateList.Contains (castleController))
			{
				castleClicked = castleController.castleInfo.CapitalOfKingdom ().GetEventListenerAs<CastleController> ();
				OnSubStateExit ();
				OnSubStateEnter (SubState.ShowLord);
			}
			else
			{
				MoveBackToPreviousSubState ();
			}
			break;
		default:
			OnStateEmptySpaceClicked ();
			break;
		}
	}

	public override void OnStateEmptySpaceClicked ()
	{
		base.OnStateEmptySpaceClicked ();
		// Every empty-space or back input steps back, because this command has no animation step
		// to protect.
		MoveBackToPreviousSubState ();
	}

	public override void OnStateBackButtonClicked ()
	{
		base.OnStateBackButtonClicked ();
		MoveBackToPreviousSubState ();
	}

	void MoveBackToPreviousSubState ()
	{
		switch (subState)
		{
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
		}
	}


	void OnSubStateEnter (SubState newState)
	{
		subState = newState;
		switch (subState)
		{
		case SubState.SelectTarget:
			MessageBarController.Current.Open ("Select alliance of " + MapController.Current.gameInfo.heroInfoDictionary[castleProcessing.castleInfo.heroLordIdentifier].name);
			ButtonBackController.Current.Open ();
			// A castle the player does not own gets a card compared against the player's lord, and
			// the player's castles are marked yellow. For the player's own castle, the player's
			// card is shown instead.
			if (!castleProcessing.castleInfo.OwnedByPlayer())
			{
				OtherLordInfoCardController.Current.Open (castleProcessing.castleInfo.heroLordIdentifier, MapController.Current.gameInfo.playerLordIdentifier);
			}
			else
			{
				PlayerLordInfoCardController.Current.Open ();
			}
			CastleManager.Current.EnableCastleCursor (CastleController.CursorColor.Blue, true, CastleManager.Current.CreateCastleControllerList(castleProcessing.castleInfo.CreateCastleListOfKingdom(true)));
			CastleManager.Current.EnableCastleCursor (CastleController.CursorColor.Gray, true, castleTargetCandidateList);
			if (!castleProcessing.castleInfo.OwnedByPlayer())
			{
				CastleManager.Current.EnableCastleCursorWithLord (CastleController.CursorColor.Yellow, true, MapController.Current.gameInfo.playerLordIdentifier);
			}
			break;
		case SubState.ShowLord:
			// The card compares the clicked lord with the processing castle's lord, not with the
			// player.
			OtherLordInfoCardController.Current.Open (castleClicked.castleInfo.heroLordIdentifier, castleProcessing.castleInfo.heroLordIdentifier);
			CastleManager.Current.EnableCastleCursor (CastleController.CursorColor.Blue, true, CastleManager.Current.CreateCastleControllerList(castleProcessing.castleInfo.CreateCastleListOfKingdom(true)));
			CastleManager.Current.EnableCastleCursor (CastleController.CursorColor.Gray, true, castleTargetCandidateList);
			CastleManager.Current.EnableCastleCursorWithLord (CastleController.CursorColor.Yellow, true, castleClicked.castleInfo.heroLordIdentifier);
			ButtonBackController.Current.Open ();
			break;
		}
	}

	void OnSubStateExit ()
	{
		switch (subState)
		{
		case SubState.None:
			break;
		// Both lord cards are closed because SelectTarget opens one or the other depending on
		// ownership.
		case SubState.SelectTarget:
			MessageBarController.Current.Close ();
			ButtonBackController.Current.Close ();
			CastleManager.Current.DisableCastleCursor ();
			OtherLordInfoCardController.Current.Close ();
			PlayerLordInfoCardController.Current.Close ();
			break;
		case SubState.ShowLord:
			MessageBarController.Current.Close ();
			CastleManager.Current.DisableCastleCursor ();
			OtherLordInfoCardController.Current.Close ();
			ButtonBackController.Current.Close ();
			CastleManager.Current.DisableCastleCursor ();
			break;
		}
	}
}
