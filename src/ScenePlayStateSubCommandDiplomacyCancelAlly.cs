/*
 * Runs the cancellation of an alliance, either chosen by the player among allied kingdoms or
 * started by the AI, which always targets the capital of the player's kingdom. The player path
 * goes through SelectTarget and then ConfirmTarget, where castle taps can retarget; the AI path
 * jumps straight to ShowMoveAnimation. After the horseman arrives, ShowResult spends an action
 * point, cancels the alliance and shows a popup. Closing that popup returns to the previous FSM
 * state. Sub-states step by one in SubState order, each closing its UI and cursors in
 * OnSubStateExit.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class ScenePlayStateSubCommandDiplomacyCancelAlly : ScenePlayFSMState
{
    /// <summary>
    /// ConfirmTarget sits between SelectTarget and ShowMoveAnimation, so back from it lands on
    /// SelectTarget and confirm starts the animation.
    /// </summary>
    enum SubState 
	{
		None,
        SelectTarget,
        ConfirmTarget,
		ShowMoveAnimation,
        ShowResult,
	}

    private SubState subState;

    private CastleController castleProcessing;

    /// <summary>
    /// Allied castles from CreateCastleControllerListAlliance; filled only on the player path.
    /// </summary>
    private List<CastleController> castleTargetCandidateList;

    /// <summary>
    /// Set to a kingdom's capital: the clicked castle's capital for the player, the player's
    /// capital for the AI.
    /// </summary>
    private CastleController castleTarget;

    public ScenePlayStateSubCommandDiplomacyCancelAlly() : base()
	{
	}

	// ==================================
	// Func / Proc
	// ==================================
	public override void OnStateEnter(params object[] args)
	{
		base.OnStateEnter(args);

		// Only args[0] is checked; with a wrong type the error is logged and no sub-state starts.
		if ((args[0] is CastleController) == false)
		{
			Debug.LogError("ScenePlayStateSubCommandDiplomacyCancelAlly : EnterState need first parameter as CastleController ");
			return;
		}

		this.castleProcessing = (CastleController)args[0];

		// Player castles get the selection flow; any other castle cancels its alliance with the
		// player's kingdom.
		if (this.castleProcessing.castleInfo.RuledByPlayer())
		{
			// Create target array
            this.castleTargetCandidateList = CastleManager.Current.CreateCastleControllerListAlliance(this.castleProcessing.castleInfo.heroLordIdentifier);

			// Set first state
			this.subState = SubState.None;
			this.MoveForwardNextSubState();
		}
		else
		{
			// Set first state
			this.subState = SubState.None;

            // Set target
            this.castleTarget = MapController.Current.gameInfo.CapitalOfPlayerKingdom().GetEventListenerAs<CastleController>();
			// subState is None, so no exit runs and the animation starts at once.
			this.OnSubStateEnter(SubState.ShowMoveAnimation);
		}
	}

	public override void OnStateExit()
	{
		base.OnStateExit();
	}



	// ==================================
	// Events
	// ==================================

	public override void OnStateCastleSelected(CastleController castleController)
	{
		base.OnStateCastleSelected(castleController);

		switch (this.subState)
		{
			// Tapping an allied castle in either selection step targets its capital and opens
			// ConfirmTarget afresh. From SelectTarget that moves forward; from ConfirmTarget it
			// redraws cursors and card for the new target. A tap on a castle that is not allied
			// steps back: out of the command from SelectTarget, or to SelectTarget from
			// ConfirmTarget.
			case SubState.SelectTarget:
			case SubState.ConfirmTarget:
			{
				if (this.castleTargetCandidateList.Contains(castleController) == true)
				{
                    // Save target
                    this.castleTarget = castleController.castleInfo.CapitalOfKingdom().GetEventListenerAs<CastleController>();

					// Move back to update CommonScrollListController
					this.OnSubStateExit();
                    this.OnSubStateEnter(SubState.ConfirmTarget);
				}
                else
                {
                    this.MoveBackToPreviousSubState();
                }
			}
			break;
			default:
			{
				// Castle taps during the animation or result go to the empty-space handler, which
				// ignores them.
				this.OnStateEmptySpaceClicked();
			}
			break;
		}
	}

	public override void OnStateEmptySpaceClicked()
	{
        base.OnStateEmptySpaceClicked();

        // Empty-space taps are ignored once the horseman has been sent.
        switch (this.subState)
        {
            case SubState.ShowMoveAnimation:
            case SubState.ShowResult:
            {
            }
            break;
            default:
            {
                // Move back to previous state
                this.MoveBackToPreviousSubState();
            }
            break;
        }
	}

	public override void OnStateBackButtonClicked()
	{
        base.OnStateBackButtonClicked();

        // The back button is ignored in the same two sub-states.
        switch (this.subState)
        {
            case SubState.ShowMoveAnimation:
            case SubState.ShowResult:
            {
            }
            break;
            default:
            {
                // Move back to previous state
                this.MoveBackToPreviousSubState();
            }
            break;
        }
	}

    public override void OnStateButtonConfirmClicked(ButtonConfirmController controller)
    {
        base.OnStateButtonConfirmClicked(controller);

		// Confirm change
		this.MoveForwardNextSubState();
    }

    // ==================================
    // SubState Func / Proc
    // ==================================

    private void MoveBackToPreviousSubState()
    {
        // Back from SelectTarget ends the command; from ConfirmTarget it returns to SelectTarget.
        switch (this.subState)
        {
            case SubState.SelectTarget:
            {
                this.OnSubStateExit();

                this.ReturnToPreviousState();
            }
            break;
            default:
            {
                this.OnSubStateExit();

                this.OnSubStateEnter(this.subState - 1);
            }
            break;
        }
    }

    private void MoveForwardNextSubState()
    {
        switch (this.subState)
        {
            // Advancing from ShowResult ends the command.
            case SubState.ShowResult:
            {
                this.OnSubStateExit();

                // Back
                this.ReturnToPreviousState();
            }
            break;
            default:
            {
                this.OnSubStateExit();

                this.OnSubStateEnter(this.subState + 1);
            }
            break;
        }
    }

    // ==================================
    // SubState Func / Proc
    // ==================================

    private void OnSubStateEnter(SubState newState)
    {
        subState = newState;

        switch (this.subState)
        {
            // Castles of the player's own kingdom lose their blue cursor and every allied castle
            // turns yellow.
            case SubState.SelectTarget:
            {
                // Show MessageBar
                MessageBarController.Current.Open("Select kingdom");

                // Show Back Button
                ButtonBackController.Current.Open();

                // Disable all of castle controller
                CastleManager.Current.EnableCastleCursor(CastleController.CursorColor.Blue, false, CastleManager.Current.CreateCastleControllerList(this.castleProcessing.castleInfo.CreateCastleListOfKingdom(true)));

                // Enable allianced kingdom
                CastleManager.Current.EnableCastleCursor(CastleController.CursorColor.Yellow, true, this.castleTargetCandidateList);
            }
            break;
			// Gray is set on every allied candidate before yellow is set on the target lord's
			// castles, so the chosen kingdom gets its cursor last. The card compares the target
			// lord with the castle's own lord.
			case SubState.ConfirmTarget:
			{
				// Show MessageBar
				MessageBarController.Current.Open("Cancel alliance with this kingdom?");

				// Show Back Button
				ButtonBackController.Current.Open();

                // Show Confirm Button
                ButtonConfirmController.Current.Open();

                // Disable all of castle controller
				CastleManager.Current.EnableCastleCursor(CastleController.CursorColor.Blue, false, CastleManager.Current.CreateCastleControllerList(this.castleProcessing.castleInfo.CreateCastleListOfKingdom(true)));

                // Show other allianced kingdoms in gray
                CastleManager.Current.EnableCastleCursor(CastleController.CursorColor.Gray, true, this.castleTargetCandidateList);

                // Enable alliance kingdom
                CastleManager.Current.EnableCastleCursorWithLord(CastleController.CursorColor.Yellow, true, this.castleTarget.castleInfo.heroLordIdentifier);

                // Show info card
                OtherLordInfoCardController.Current.Open(this.castleTarget.castleInfo.heroLordIdentifier, this.castleProcessing.castleInfo.heroLordIdentifier);
			}
			break;
            // The horseman heads for the capital of castleTarget's kingdom, and its arrival
            // advances to ShowResult.
            case SubState.ShowMoveAnimation:
            {
                // Move self to kingdom
                MoveUnitOnMapManager.Current.Create(this.castleProcessing, this.castleTarget.castleInfo.CapitalOfKingdom().GetEventListenerAs<CastleController>(), MoveUnitOnMapController.Type.Horseman);

                // Disable user's kingdom and kingdom of castle
                CastleManager.Current.EnableCastleCursor(CastleController.CursorColor.Blue, false, CastleManager.Current.CreateCastleControllerList(this.castleProcessing.castleInfo.CreateCastleListOfKingdom(true)));

                // Enable target's kingdom
                CastleManager.Current.EnableCastleCursor(CastleController.CursorColor.Yellow, true, CastleManager.Current.CreateCastleControllerList(this.castleTarget.castleInfo.CreateCastleListOfKingdom(true)));
			}
			break;
			// The action point is spent and the alliance cancelled on entry, before the popup
			// shows. The cursors are set again here so both kingdoms stay marked while it is open.
			case SubState.ShowResult:
			{
                // Decrease CP of castle
                this.castleProcessing.castleInfo.actionPoint--;

                // Cancel alliance with target
                this.castleProcessing.castleInfo.CancelAlly(this.castleTarget.castleInfo.heroLordIdentifier);

                // Show event
                if (this.castleProcessing.castleInfo.RuledByPlayer())
                {
                    // The message depends on whether the player or the AI cancelled; both popups
                    // show the target lord's portrait.
                    EventPopupController.Current.Open(HeroSpriteManager.Current.HeroSprite(this.castleTarget.castleInfo.heroLordIdentifier),
                                                        LordInfo.MessageWhenCanceledAllianceByPlayer(), true, 10.0f, 21);
                }
                else
                {
                    EventPopupController.Current.Open(HeroSpriteManager.Current.HeroSprite(this.castleTarget.castleInfo.heroLordIdentifier),
                                                        LordInfo.MessageWhenCanceledAllianceByAI(), true, 10.0f, 21);
                }

                // Disable user's kingdom and kingdom of castle
                CastleManager.Current.EnableCastleCursor(CastleController.CursorColor.Blue, false, CastleManager.Current.CreateCastleControllerList(this.castleProcessing.castleInfo.CreateCastleListOfKingdom(true)));

                // Enable target's kingdom
                CastleManager.Current.EnableCastleCursor(CastleController.CursorColor.Yellow, true, CastleManager.Current.CreateCastleControllerList(this.castleTarget.castleInfo.CreateCastleListOfKingdom(true)));
                
			}
			break;
        }
    }

    private void OnSubStateExit()
    {
        // ShowResult also has to clear cursors here, because its entry set them.
        switch (subState)
        {
            case SubState.None:
            {
            }
            break;
            case SubState.SelectTarget:
            {
                // Hide MessageBar
                MessageBarController.Current.Close();

                // Hide Back Button
                ButtonBackController.Current.Close();

                // Enable all of castle controller
                CastleManager.Current.DisableCastleCursor();
            }
            break;
			case SubState.ConfirmTarget:
			{
				// Hide MessageBar
				MessageBarController.Current.Close();

                // Info Card
                OtherLordInfoCardController.Current.Close();

				// Hide Back Button
				ButtonBackController.Current.Close();

                // Hide Confirm Button
                ButtonConfirmController.Current.Close();

                // Enable all of castle controller
                CastleManager.Current.DisableCastleCursor();
			}
			break;
            case SubState.ShowMoveAnimation:
            {
                // Enable all of castle controller
                CastleManager.Current.DisableCastleCursor();
            }
            break;
			case SubState.ShowResult:
			{
				// Event popup
				EventPopupController.Current.Close();

                // Enable all of castle controller
                CastleManager.Current.DisableCastleCursor();
			}
			break;
        }
    }

// ==================================
// Events( Want to do after CastleController change to lord king)
// ==================================


    public override void OnStateMoveUnitOnMapFinished()
	{
		// Arrival of the horseman moves ShowMoveAnimation on to ShowResult.
		base.OnStateMoveUnitOnMapFinished();

		// Move to next state
		this.MoveForwardNextSubState();
	}



    /// <summary>
    /// Closing the popup, by timeout or touch, advances from ShowResult and so ends the command.
    /// </summary>
    public override void OnStateEventPopupControllerAutoClosed(EventPopupController controller)
	{
		base.OnStateEventPopupControllerAutoClosed(controller);

		// Move to next status
		this.MoveForwardNextSubState();
	}
	public override void OnStateEventPopupControllerTouched(EventPopupController controller)
	{
		base.OnStateEventPopupControllerTouched(controller);

		// Move to next status
		this.MoveForwardNextSubState();
	}
}
