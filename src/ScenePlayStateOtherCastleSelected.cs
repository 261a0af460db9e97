/*
 * Handles selection of a castle the player does not own. It shows the back button and the castle's
 * info card, plus the enemy command menu if the castle belongs to any kingdom, and puts cursors on
 * the player's castles and on the chosen one; exit closes all of these. Selecting the same castle
 * again, clicking empty space or pressing back returns to the previous state. Another castle
 * replaces this state with the selection state that matches its owner.
 */
using UnityEngine;

public class ScenePlayStateOtherCastleSelected : ScenePlayFSMState {

	public ScenePlayStateOtherCastleSelected() {

	}

	public override void OnStateEnter(params object[] args) {
		base.OnStateEnter(args);

		// A missing or wrong argument logs an error and opens nothing.
		if (args.Length != 1 || !(args[0] is CastleController)) {
			Debug.LogError("ScenePlayStateOtherCastleSelected : EnterState need one parameter as CastleController ");
			return;
		} 

		ButtonBackController.Current.Open();

		var castle = (CastleController)args[0];

		CastleInfoCardController.Current.Open(castle);

		if (castle.castleInfo.BelongToAnyKingdom()) {
			CastleMainCommandController.CurrentController(CastleMainCommandController.Type.CastleOwnedByEnemy).Open();
		}

		// Castles of the player lord get a blue cursor with false, and the selected castle gets a
		// yellow one with true.
		CastleManager.Current.EnableCastleCursorWithLord(CastleController.CursorColor.Blue, false, MapController.Current.gameInfo.playerLordIdentifier);

		castle.EnableCursor(CastleController.CursorColor.Yellow, true);

	}

	public override void OnStateExit() {
		base.OnStateExit();

		ButtonBackController.Current.Close();

		CastleInfoCardController.Current.Close();
		CastleMainCommandController.CurrentControllerClose();

		CastleManager.Current.DisableCastleCursor();
	}

	public override void OnStateCastleSelected(CastleController castleController) {
		base.OnStateCastleSelected(castleController);

		// Selecting the castle already on the card works as a deselection.
		if (CastleInfoCardController.Current.castleController == castleController) {
			this.ReturnToPreviousState();

		} else {
			if (castleController.castleInfo.OwnedByPlayer()) {
				this.SetState(State.PlayerCastleSelected, castleController);
			} else {
				this.SetState(State.OtherCastleSelected, castleController);
			}
		}
	}

	public override void OnStateEmptySpaceClicked() {
		base.OnStateEmptySpaceClicked();

		this.ReturnToPreviousState();
	}

	public override void OnStateBackButtonClicked() {
		base.OnStateBackButtonClicked();

		this.ReturnToPreviousState();
	}

	
	public override void OnStateCastleMainCommandButtonClicked(CastleMainCommandButton.Command command) {
		// Each info command pushes its screen with the card's castle, so this state stays below
		// it; every command, handled or not, is logged.
		switch (command) {
			case CastleMainCommandButton.Command.InfoKingdom: {
				this.PushState(State.SubCommandDiplimacyInfo, CastleInfoCardController.Current.castleController);
				break;
			}
			case CastleMainCommandButton.Command.InfoMilitary: {
				this.PushState(State.SubCommandMilitaryInfo, CastleInfoCardController.Current.castleController);
				break;
			}
			case CastleMainCommandButton.Command.InfoHero: {
				this.PushState(State.SubCommandHeroInfo, CastleInfoCardController.Current.castleController);
				break;
			}
		}

		Debug.Log("Command : " + command);

	}


}
