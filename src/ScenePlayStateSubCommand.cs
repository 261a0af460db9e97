/*
 * Shows one castle's sub-command menu and routes the chosen sub-command to its own state.
 * OnStateEnter takes the castle and the main command. A castle not ruled by the player returns at
 * once; otherwise it opens the back button, castle info card, action point display, that command's
 * sub-command panel and the castle cursor, all of which OnStateExit closes. On a sub-command
 * click, a castle with no action points may only use the info commands and Delegate. Every allowed
 * command pushes its state, except Delegate, which hands the castle to the AI. Back, empty space
 * or any castle click returns to the previous state.
 */
using UnityEngine;
public class ScenePlayStateSubCommand : ScenePlayFSMState
{
	#region State
	/// <summary>
	/// Read for the action point check. Pushed states instead receive the info card's castle, which
	/// was opened with this same castle on entry.
	/// </summary>
	CastleController castleProcessing;
	#endregion

	#region Override
	public override void OnStateEnter (params object[] args)
	{
		base.OnStateEnter (args);

		if (args.Length != 2 || !(args [0] is CastleController) || !(args [1] is CastleMainCommandButton.Command)) {
			Debug.LogError ("ScenePlayStateSubCommand : EnterState need two parameters as CastleController, CastleMainCommandButton.Command");
			return;
		}
		CastleController castleController = (CastleController)args [0];
		castleProcessing = castleController;
		CastleMainCommandButton.Command command = (CastleMainCommandButton.Command)args [1];

		// The rule check uses RuledByPlayer, and it runs before any UI is opened.
		if (!castleController.castleInfo.RuledByPlayer ()) {
			ReturnToPreviousState ();
			return;
		}

		ButtonBackController.Current.Open ();
		CastleInfoCardController.Current.Open (castleController);
        ActionPointController.Current.Open (castleController.castleInfo.actionPoint);
		// The panel is chosen by the main command. CurrentControllerClose in OnStateExit closes
		// it.
		CastleSubCommandController.CurrentController (command).Open ();
		castleController.EnableCursor (CastleController.CursorColor.Blue, false);
	}

	public override void OnStateExit ()
	{
		base.OnStateExit ();

		ButtonBackController.Current.Close ();
		CastleInfoCardController.Current.Close ();
        ActionPointController.Current.Close ();
		CastleSubCommandController.CurrentControllerClose ();
		CastleManager.Current.DisableCastleCursor ();
	}

    public override void OnStateCastleSubCommandButtonClicked(CastleSubCommandButton.Command command)
    {
        base.OnStateCastleSubCommandButtonClicked(command);

		bool enable = true;

		// Any value of zero or below blocks the command. For example, with 0 points Military_Fight
		// only shows the notice, while Hero_Info still opens.
		if (castleProcessing.castleInfo.actionPoint <= 0) {
			switch (command) {
			case CastleSubCommandButton.Command.Military_Info:
			case CastleSubCommandButton.Command.Hero_Info:
			case CastleSubCommandButton.Command.Diplomacy_Info:
			case CastleSubCommandButton.Command.Castle_Delegate:
				break;
			default:
				NoticePopupController.Current.Open ("No action point!", true, 5.0f);
				enable = false;
				break;
			}
		}

		if (!enable) {
			return;
		}
		    
        // Each state-changing command pushes its state with the castle from the castle info card.
        switch (command)
        {
		case CastleSubCommandButton.Command.Resource_Send:
			PushState (ScenePlayFSMState.State.SubCommandResourceSend, new object[] { CastleInfoCardController.Current.castleController });
			break;
        case CastleSubCommandButton.Command.Resource_Purchase:
			PushState (ScenePlayFSMState.State.SubCommandResourcePurchase, new object[] { CastleInfoCardController.Current.castleController });
            break;
        case CastleSubCommandButton.Command.Resource_Sell:
			PushState (ScenePlayFSMState.State.SubCommandResourceSell, new object[] { CastleInfoCardController.Current.castleController });
            break;
        case CastleSubCommandButton.Command.Resource_Hunt:
			PushState (ScenePlayFSMState.State.SubCommandResourceHunt, new object[] { CastleInfoCardController.Current.castleController });
            break;

        case CastleSubCommandButton.Command.Military_Fight:
			PushState (ScenePlayFSMState.State.SubCommandMilitaryFight, new object[] { CastleInfoCardController.Current.castleController });
            break;
        case CastleSubCommandButton.Command.Military_Move:
			PushState (ScenePlayFSMState.State.SubCommandMilitaryMove, new object[] { CastleInfoCardController.Current.castleController });
            break;
        case CastleSubCommandButton.Command.Military_Train:
			PushState (ScenePlayFSMState.State.SubCommandMilitaryTrain, new object[] { CastleInfoCardController.Current.castleController });
            break;
		case CastleSubCommandButton.Command.Military_Recruit:
			PushState (ScenePlayFSMState.State.SubCommandMilitaryRecruit, new object[] { CastleInfoCardController.Current.castleController });
			break;
		case CastleSubCommandButton.Command.Military_BuildCastleWall:
			PushState (ScenePlayFSMState.State.SubCommandMilitaryBuildCastleWall, new object[] { CastleInfoCardController.Current.castleController });
			break;
		case CastleSubCommandButton.Command.Military_Info:
			PushState (ScenePlayFSMState.State.SubCommandMilitaryInfo, new object[] { CastleInfoCardController.Current.castleController });
			break;

        case CastleSubCommandButton.Command.Hero_Scout:
			PushState (ScenePlayFSMState.State.SubCommandHeroScout, new object[] { CastleInfoCardController.Current.castleController });
            break;
        case CastleSubCommandButton.Command.Hero_Move:
			PushState (ScenePlayFSMState.State.SubCommandHeroMove, new object[] { CastleInfoCardController.Current.castleController });
            break;
		case CastleSubCommandButton.Command.Hero_Info:
			PushState (ScenePlayFSMState.State.SubCommandHeroInfo, new object[] { CastleInfoCardController.Current.castleController });
			break;

        case CastleSubCommandButton.Command.Diplomacy_Gift:
            PushState(ScenePlayFSMState.State.SubCommandDiplimacyGift, new object[] { CastleInfoCardController.Current.castleController });
            break;
		case CastleSubCommandButton.Command.Diplomacy_Ally:
			PushState (ScenePlayFSMState.State.SubCommandDiplimacyAlly, new object[] { CastleInfoCardController.Current.castleController });
			break;
		case CastleSubCommandButton.Command.Diplomacy_CancelAlly:
			PushState (ScenePlayFSMState.State.SubCommandDiplimacyCancelAlly, new object[] { CastleInfoCardController.Current.castleController });
			break;
		case CastleSubCommandButton.Command.Diplomacy_Info:
			PushState (ScenePlayFSMState.State.SubCommandDiplimacyInfo, new object[] { CastleInfoCardController.Current.castleController });
			break;

		case CastleSubCommandButton.Command.Castle_BuildFarm:
			PushState (ScenePlayFSMState.State.SubCommandCastleBuildFarm, new object[] { CastleInfoCardController.Current.castleController });
			break;
		case CastleSubCommandButton.Command.Castle_BuildMarket:
			PushState (ScenePlayFSMState.State.SubCommandCastleBuildMarket, new object[] { CastleInfoCardController.Current.castleController });
			break;
		case CastleSubCommandButton.Command.Castle_HoldFestival:
			PushState (ScenePlayFSMState.State.SubCommandCastleHoldFestival, new object[] { CastleInfoCardController.Current.castleController });
			break;
		// Delegate needs no action point. It sets the castle to be ruled by AI and goes back
		// without pushing a new state.
		case CastleSubCommandButton.Command.Castle_Delegate:
		{
			CastleController controller = CastleInfoCardController.Current.castleController;
			controller.castleInfo.SetRuleByAI ();
			ReturnToPreviousState ();
		}
		break;

        // Commands with no case do nothing.
        default:
            break;
        }
    }

	public override void OnStateEmptySpaceClicked ()
	{
		base.OnStateEmptySpaceClicked ();

		ReturnToPreviousState ();
	}

	public override void OnStateBackButtonClicked ()
	{
		base.OnStateBackButtonClicked ();

		ReturnToPreviousState ();

		return;
	}

	/// <summary>
	/// Clicking any castle, this one included, leaves the menu.
	/// </summary>
	public override void OnStateCastleSelected (CastleController castleController)
	{
		base.OnStateCastleSelected (castleController);
		ReturnToPreviousState ();
	}

	public override void OnStateNoticePopupControllerTouched ()
	{
		base.OnStateNoticePopupControllerTouched ();
		// The no-action-point notice stays open until it is touched.
		NoticePopupController.Current.Close ();
	}
	#endregion
}
