/*
 * Lets the player pick one castle to send reinforcements into a pending battle, then returns to
 * PrepareForBattle with that castle, or with null if none was picked. OnStateEnter takes the
 * BattleManager and the main castle of the player's battle unit group, builds the clickable
 * candidate list and picks cursor colours by side, then steps from None into SelectRequestTarget.
 * Clicks and the confirm button move forward through the substates: SelectRequestTarget, then
 * SelectRequestTargetConfirm, then out of the state. Each OnSubStateEnter opens UI that the
 * matching OnSubStateExit closes, so exit must run before the next enter or before leaving the
 * state.
 */
using UnityEngine;
using System.Collections.Generic;
public class ScenePlayStateRequestReinforce : ScenePlayFSMState
{
	#region SubState
	enum SubState
	{
		None,
		SelectRequestTarget,
		SelectRequestTargetConfirm,
		SelectRequestFailedByAlliance,
	};
	/// <summary>
	/// The current step. Forward moves compute the next value as subState + 1, so the enum order is
	/// the flow order.
	/// </summary>
	SubState subState;
	#endregion

	#region Request
	public enum RequestType
	{
		Attack,
		Defense,
	};
	#endregion

	#region State
	BattleManager battleManager;
	/// <summary>
	/// The castle passed in as the second argument. It is used to find the player's group here and
	/// again when the choice is finalised.
	/// </summary>
	CastleController castleControllerMainOfBattleUnitGroup;
	/// <summary>
	/// Castles the player may click as a reinforcement source. It is filled once in OnStateEnter.
	/// </summary>
	List<CastleController> castleTargetCandidateList;
	/// <summary>
	/// The castle picked in SelectRequestTarget. Null in the confirm step means the player is
	/// proceeding without reinforcements.
	/// </summary>
	CastleController castleClicked;
	List<CastleController> castleDeniedList;
	BattleUnitGroup groupOfPlayer;
	CastleController.CursorColor castleDefenderColor;
	CastleController.CursorColor castleAttackerColor;
	CastleController.CursorColor castlePlayerColor;
	#endregion

	#region Override
	public override void OnStateEnter (params object[] args)
	{
		base.OnStateEnter (args);

		// On bad arguments the error is logged and no substate is entered, so the fields stay
		// unset.
		if (args.Length != 2 || !(args [0] is BattleManager) || !(args [1] is CastleController)) {
			Debug.LogError ("ScenePlayStateRequestReinforce : EnterState need two parameter as BattleManager, ScenePlayStateRequestReinforce.RequestType ");
			return;
		}
		battleManager = (BattleManager)args [0];
		castleControllerMainOfBattleUnitGroup = (CastleController)args [1];
		subState = SubState.None;
		castleTargetCandidateList = new List<CastleController> ();
		castleDeniedList = new List<CastleController> ();

		groupOfPlayer = battleManager.GetBattleUnitGroupOfMainCastle (castleControllerMainOfBattleUnitGroup.castleInfo);

		// Blue always marks the player's side. If the player's group defends, defenders are blue
		// and attackers yellow; otherwise the colours swap.
		if (battleManager.GetBattleUnitGroupDefender () == groupOfPlayer) {
			castleDefenderColor = CastleController.CursorColor.Blue;
			castleAttackerColor = CastleController.CursorColor.Yellow;
		} else {
			castleDefenderColor = CastleController.CursorColor.Yellow;
			castleAttackerColor = CastleController.CursorColor.Blue;
		}

		// When the group's main castle belongs to the player, castles of lords allied with the
		// player also qualify. Otherwise only castles the player owns are offered.
		if (groupOfPlayer.castleMain.OwnedByPlayer ()) {
			foreach (CastleInfo candidate in groupOfPlayer.castleReinforceCandidatesList) {
				if (candidate.OwnedByPlayer ()) {
					castleTargetCandidateList.Add (candidate.GetEventListenerAs<CastleController> ());
				} else if (candidate.IsAlliance (MapController.Current.gameInfo.playerLordIdentifier)) {
					castleTargetCandidateList.Add (candidate.GetEventListenerAs<CastleController> ());
				}
			}
		} else {
			foreach (CastleInfo candidate in groupOfPlayer.castleReinforceCandidatesList) {
				if (candidate.OwnedByPlayer ()) {
					castleTargetCandidateList.Add (candidate.GetEventListenerAs<CastleController> ());
				}
			}
		}
		// From None, the default branch exits nothing and enters None + 1, which is
		// SelectRequestTarget.
		MoveForwardNextSubState ();

	}

	public override void OnStateExit ()
	{
		base.OnStateExit ();
	}

	public override void OnStateCastleSelected (CastleController castleController)
	{
		base.OnStateCastleSelected (castleController);

		// Only SelectRequestTarget accepts castle clicks, and clicks on non-candidates are ignored
		// there. In any other substate a castle click acts like an empty-space click.
		switch (subState) {
		case SubState.SelectRequestTarget:
			if (castleTargetCandidateList.Contains (castleController)) {
				castleClicked = castleController;
				MoveForwardNextSubState ();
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

		switch (subState) {
		case SubState.SelectRequestTargetConfirm:
			// In the confirm step, clicking empty space leaves the whole state with no castle,
			// exactly like the back button.
			OnStateBackButtonClicked ();
			break;
		default:
			break;
		}
	}

	public override void OnStateBackButtonClicked ()
	{
		base.OnStateBackButtonClicked ();

			// Whatever the substate, back closes its UI and passes null as the castle, so no
			// reinforcement is chosen.
			OnSubStateExit ();
			SetState (ScenePlayFSMState.State.PrepareForBattle, new object[] { battleManager, null });
	}

	public override void OnStateButtonConfirmClicked (ButtonConfirmController controller)
	{
		base.OnStateButtonConfirmClicked (controller);

		// Confirm in SelectRequestTarget with nothing clicked reaches the confirm step with
		// castleClicked still null. Confirm in the confirm step finalises the choice.
		MoveForwardNextSubState ();
	}
	#endregion
	#region Logic
	/// <summary>
	/// Steps back one substate, except from SelectRequestTarget, which leaves the state with no
	/// castle.
	/// </summary>
	void MoveBackToPreviousSubState ()
	{
		switch (subState) {
		case SubState.SelectRequestTarget:
			OnSubStateExit ();
			SetState (ScenePlayFSMState.State.PrepareForBattle, new object[] { battleManager, null });
			break;
		default:
			OnSubStateExit ();
			OnSubStateEnter (subState - 1);
			break;
		}
	}

	void MoveForwardNextSubState ()
	{
		switch (subState) {
		case SubState.SelectRequestTargetConfirm:
			OnSubStateExit ();
			// Declining removes every castle in this state's candidate list from the group's
			// reinforcement candidates.
			if (castleClicked == null) {
				BattleUnitGroup group = battleManager.GetBattleUnitGroupOfMainCastle (castleControllerMainOfBattleUnitGroup.castleInfo);
				group.RemoveReinforceCandidatesCastleList (CastleManager.Current.CreateCastleInfoList (castleTargetCandidateList));
			}
			// castleClicked, which may be null, becomes PrepareForBattle's second argument.
			SetState (ScenePlayFSMState.State.PrepareForBattle, new object[] { battleManager, castleClicked });
			break;
		// Goes back to SelectRequestTarget instead of advancing.
		case SubState.SelectRequestFailedByAlliance:
			OnSubStateExit ();
			OnSubStateEnter (SubState.SelectRequestTarget);
			break;
		default:
			OnSubStateExit ();
			OnSubStateEnter (subState + 1);
			break;
		}
	}

	void EnableCursorDefenderCastles ()
	{
		List<CastleInfo> defenderCastleInfo = battleManager.GetBattleUnitGroupDefender ().CreateCastleInfoList ();

		// The defender group's main castle gets its cursor separately from the rest of the group's
		// castles.
		battleManager.GetBattleUnitGroupDefender ().castleMain.GetEventListenerAs<CastleController> ().EnableCursor (castleDefenderColor, false);

		CastleManager.Current.EnableCastleCursor (castleDefenderColor,
			false,
			CastleManager.Current.CreateCastleControllerList (defenderCastleInfo));
	}

	void EnableCursorAttackerCastles ()
	{
		List<CastleInfo> attackerCastleInfo = battleManager.GetBattleUnitGroupAttacker ().CreateCastleInfoList ();

		battleManager.GetBattleUnitGroupAttacker ().castleMain.GetEventListenerAs<CastleController> ().EnableCursor (castleAttackerColor, false);
		CastleManager.Current.EnableCastleCursor (castleAttackerColor,
			false,
			CastleManager.Current.CreateCastleControllerList (attackerCastleInfo));
	}

	void EnableCursorCandidateCastles ()
	{
		// Candidates use the flag set to true, unlike the side colourings, and are enabled after
		// both sides have been coloured.
		CastleManager.Current.EnableCastleCursor (CastleController.CursorColor.Blue,
			true,
			castleTargetCandidateList);
	}

	void OnSubStateEnter (SubState newState)
	{
		subState = newState;
		switch (subState) {
		case SubState.SelectRequestTarget:
			// Cleared on every entry, so returning to this step forgets any earlier pick.
			castleClicked = null;
			EnableCursorDefenderCastles ();
			EnableCursorAttackerCastles ();
			EnableCursorCandidateCastles ();
			MessageBarController.Current.Open ("Select castle to request reinforcements");
			ButtonConfirmController.Current.Open ();
			WarInfoCardController.Current.Open (battleManager);
			// The music starts only if it is not already playing, so re-entering this step does
			// not restart it.
			if (!AudioClipManager.Current.Playing (AudioClipManager.AudioClipIdentifier.BattlePrepare)) {
				AudioClipManager.Current.Play (AudioClipManager.AudioClipIdentifier.BattlePrepare, true);
			}
			break;
		case SubState.SelectRequestTargetConfirm:
			EnableCursorDefenderCastles ();
			EnableCursorAttackerCastles ();
			// There are three outcomes. A picked castle with ArmyAmount() > 0 gets confirm and
			// back buttons. A picked castle with no soldiers gets only back, so the player cannot
			// proceed with it. No pick gets confirm, to proceed without reinforcements.
			if (castleClicked != null) {
				if (castleClicked.castleInfo.ArmyAmount () > 0) {
					MessageBarController.Current.Open ("Proceed?");
					CastleInfoCardController.Current.Open (castleClicked);
					castleClicked.EnableCursor (CastleController.CursorColor.Blue, true);
					ButtonConfirmController.Current.Open ();
				} else {
					MessageBarController.Current.Open ("No soliders in this castle.");
					CastleInfoCardController.Current.Open (castleClicked);
					castleClicked.EnableCursor (CastleController.CursorColor.Blue, true);
				}
			} else {
				MessageBarController.Current.Open ("Do you not send more reinforcements?");
				WarInfoCardController.Current.Open (battleManager);
				ButtonConfirmController.Current.Open ();
			}
			ButtonBackController.Current.Open ();
			break;
		}
	}

	void OnSubStateExit ()
	{
		// Each case closes what the matching enter opened. The confirm step also closes the back
		// button and castle info card, and None has nothing to close.
		switch (subState) {
		case SubState.None:
			break;
		case SubState.SelectRequestTarget:
			MessageBarController.Current.Close ();
			ButtonConfirmController.Current.Close ();
			CastleManager.Current.DisableCastleCursor ();
			WarInfoCardController.Current.Close ();
			break;
		case SubState.SelectRequestTargetConfirm:
			MessageBarController.Current.Close ();
			ButtonBackController.Current.Close ();
			ButtonConfirmController.Current.Close ();
			CastleManager.Current.DisableCastleCursor ();
			CastleInfoCardController.Current.Close ();
			WarInfoCardController.Current.Close ();
			break;
		}
	}
	#endregion
}
