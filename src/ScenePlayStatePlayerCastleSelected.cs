/*
 * Handles selection of a castle the player owns. It shows the back button, the info card, the
 * castle's action points and a command menu chosen by whether the player or the AI rules the
 * castle. Exit closes all of these and the cursors. Info commands push sub screens, RuleDirectly
 * changes the rule in place, and every other command is pushed to the SubCommand state with the
 * card's castle.
 */
using UnityEngine;

public class ScenePlayStatePlayerCastleSelected : ScenePlayFSMState {

	public ScenePlayStatePlayerCastleSelected() {

	}

	public override void OnStateEnter(params object[] args) {
		base.OnStateEnter(args);

		if (args.Length != 1 || !(args[0] is CastleController)) {
			Debug.LogError("ScenePlayStatePlayerCastleSelected : EnterState need one parameter as CastleController ");
			return;
		} 

		ButtonBackController.Current.Open();

		var castle = (CastleController)args[0];

		CastleInfoCardController.Current.Open(castle);
		ActionPointController.Current.Open(castle.castleInfo.actionPoint);

		// Player-ruled and AI-ruled castles get different menus; RuleDirectly is how a castle
		// moves from the AI menu to the player one.
		if (castle.castleInfo.RuledByPlayer()) {
			CastleMainCommandController.CurrentController(CastleMainCommandController.Type.CastleOwnedByPlayerRuledByPlayer).Open();
		} else {
			CastleMainCommandController.CurrentController(CastleMainCommandController.Type.CastleOwnedByPlayerRuledByAI).Open();
		}
			
		castle.EnableCursor(CastleController.CursorColor.Blue, false);
	}

	public override void OnStateExit() {
		base.OnStateExit();

		ButtonBackController.Current.Close();

		CastleInfoCardController.Current.Close();
		ActionPointController.Current.Close();
		CastleMainCommandController.CurrentControllerClose();

		CastleManager.Current.DisableCastleCursor();
	}

	public override void OnStateCastleSelected(CastleController castleController) {
		base.OnStateCastleSelected(castleController);

		// The same castle again deselects; a different one replaces this state with the state
		// matching its owner.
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
		switch (command) {
			// These cases return so that they never reach the SubCommand push at the end.
			case CastleMainCommandButton.Command.MilitaryInfo: {
				this.PushState(State.SubCommandMilitaryInfo, CastleInfoCardController.Current.castleController);
				return;
			}
			case CastleMainCommandButton.Command.HeroInfo: {
				this.PushState(State.SubCommandHeroInfo, CastleInfoCardController.Current.castleController);
				return;
			}
			case CastleMainCommandButton.Command.RuleDirectly: {
				// A castle with no heroes can't be ruled directly and shows a notice for 5.0
				// instead; otherwise the state is set again for the same castle, so the
				// player-ruled menu replaces the AI one.
				if (CastleInfoCardController.Current.castleController.castleInfo.heroInfoDictionary.Count > 0) {
					CastleInfoCardController.Current.castleController.castleInfo.SetRuleByPlayer();
					this.SetState(State.PlayerCastleSelected, CastleInfoCardController.Current.castleController);
					return;

				} else {
					NoticePopupController.Current.Open("No heroes in this castle!", true, 5.0f);
				}

				return;
			}
		}

		// Reached only by commands not matched above; the command is passed along as a second
		// argument.
		this.PushState(State.SubCommand, CastleInfoCardController.Current.castleController, command);

	}

	public override void OnStateNoticePopupControllerTouched() {
		base.OnStateNoticePopupControllerTouched();

		NoticePopupController.Current.Close();
	}

}
