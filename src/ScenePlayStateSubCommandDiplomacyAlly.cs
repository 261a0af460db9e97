/*
 * Runs an alliance proposal from one castle's lord to another kingdom, either led by the player
 * through SelectTarget and SelectHero or started by the AI. An AI run supplies target and
 * messenger as arguments and skips straight to ShowMoveAnimation. Sub-states advance or retreat by
 * one in SubState order, each opening its UI on entry and closing it in OnSubStateExit. A horseman
 * is animated to the target, and its arrival leads to ShowResult, where an action point is spent
 * and TryAlly decides the outcome. Closing the result popup returns to the previous FSM state.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class ScenePlayStateSubCommandDiplomacyAlly : ScenePlayFSMState
{
    /// <summary>
    /// Forward and back moves step through this order by one, so None must come first and
    /// ShowResult last.
    /// </summary>
    enum SubState 
	{
		None,
        SelectTarget,
		SelectHero,
		ShowMoveAnimation,
        ShowResult,
	}

    private SubState subState;

    private CastleController castleProcessing;

    /// <summary>
    /// Castles the player may pick; filled only on the player path.
    /// </summary>
    private List<CastleController> castleTargetCandidateList;

    /// <summary>
    /// When the player picks in SelectTarget this is the capital of the clicked castle's kingdom;
    /// in SelectHero it becomes the clicked castle itself.
    /// </summary>
    private CastleController castleTarget;

	/// <summary>
	/// Hero sent with the proposal; HeroIdentifierNone() when no slot is selected, and that value
	/// is what TryAlly receives if the player confirms without choosing.
	/// </summary>
	private int heroMessengerIdentifier;

	// Constructor
	public ScenePlayStateSubCommandDiplomacyAlly() : base()
	{
	}

    // ==================================
    // Func / Proc
    // ==================================

    public override void OnStateEnter(params object[] args)
    {
        base.OnStateEnter(args);

        // Only args[0] is checked; on failure the error is logged and no sub-state is entered.
        if ((args[0] is CastleController) == false)
        {
            Debug.LogError("ScenePlayStateSubCommandDiplomacyAlly : EnterState need first parameter as CastleController ");
            return;
        }

        this.castleProcessing = (CastleController)args[0];

        // Player castles start the interactive flow; any other castle is an AI proposal whose
        // target and messenger come as arguments.
        if (this.castleProcessing.castleInfo.RuledByPlayer())
        {
            // Create target array
            this.castleTargetCandidateList = CastleManager.Current.CreateCastleControllerListAllyPossible(this.castleProcessing.castleInfo.heroLordIdentifier);

            // Initialized send hero as none
            this.heroMessengerIdentifier = HeroInfo.HeroIdentifierNone();

            // Set first state
            this.subState = SubState.None;
            // From None this enters SelectTarget.
            this.MoveForwardNextSubState();
        }
        else
        {
            // Set target
            this.castleTarget = (CastleController)args[1];

			// Set messenger
			this.heroMessengerIdentifier = (int)args[2];

            // Set first state
            this.subState = SubState.None;
            // args[1] must be a CastleController and args[2] a boxed int, or the casts above
            // throw. subState is None, so the animation starts with no exit step.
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
            case SubState.SelectTarget:
            {
                // A candidate pick moves on to SelectHero with that kingdom's capital as target;
                // any other castle backs out of the command.
                if (this.castleTargetCandidateList.Contains(castleController) == true)
                {
                    this.castleTarget = castleController.castleInfo.CapitalOfKingdom().GetEventListenerAs<CastleController>();

                    this.MoveForwardNextSubState();
                }
                else
                {
                    this.MoveBackToPreviousSubState();
                }
            }
            break;
			case SubState.SelectHero:
			{
                // Picking another candidate here retargets to that castle and rebuilds the hero
                // list and info card; a tap on a castle that is not a candidate is ignored.
                if (this.castleTargetCandidateList.Contains(castleController) == true)
                {
                    // Save target
                    this.castleTarget = castleController;

                    // Move back to update CommonScrollListController
                    this.OnSubStateExit();
                    this.OnSubStateEnter(SubState.SelectHero);
                }
			}
			break;
            default:
            {
                // During the animation and the result, castle taps go to the empty-space handler,
                // which ignores them.
                this.OnStateEmptySpaceClicked();
            }
            break;
        }
    }

    public override void OnStateEmptySpaceClicked()
    {
        base.OnStateEmptySpaceClicked();

        // Ignored while the messenger travels or the result shows, so those steps cannot be backed
        // out of.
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
        // From SelectTarget a step back leaves the command; from SelectHero it returns to
        // SelectTarget.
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
            // ShowResult is the last sub-state, so advancing from it ends the command.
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
        // Set before the switch so the later OnSubStateExit closes this sub-state's UI.
        subState = newState;

        switch (this.subState)
        {
            // Only the processing castle's blue cursor is turned off and candidates turn yellow;
            // OnSubStateExit clears every cursor again.
            case SubState.SelectTarget:
            {
                // Show MessageBar
                MessageBarController.Current.Open("Select kingdom");

                // Show Back Button
                ButtonBackController.Current.Open();

                // Disable all of castle controller
                this.castleProcessing.EnableCursor(CastleController.CursorColor.Blue, false);

                // Enable possible target
                CastleManager.Current.EnableCastleCursor(CastleController.CursorColor.Yellow, true, this.castleTargetCandidateList);
            }
            break;
			// Each entry, including a retarget, drops any chosen messenger and rebuilds the list
			// from the castle's CreateHeroInfoList with CHARM highlighted.
			case SubState.SelectHero:
			{
                // No messenger selected yet
                this.heroMessengerIdentifier = HeroInfo.HeroIdentifierNone();

                // Show Hero List
                List<HeroInfo> heroInfoList = this.castleProcessing.castleInfo.CreateHeroInfoList();
                CommonScrollListController.Current.Open("Select messenger");
                foreach (HeroInfo heroInfo in heroInfoList)
                {
                    CommonScrollListController.Current.AddHero(heroInfo.identifier)
                        .SetHighlight(ScriptDefinition.THEKING_HERO_ABILITY_TYPE.THEKING_HERO_ABILITY_TYPE_CHARM);
                }

                // Show info card
                OtherLordInfoCardController.Current.Open(this.castleTarget.castleInfo.heroLordIdentifier, this.castleProcessing.castleInfo.heroLordIdentifier);

				// Show Back Button
				ButtonBackController.Current.Open();

				// Show Confirm Button
				ButtonConfirmController.Current.Open();

                // Enable target of highlight kingdom
                CastleManager.Current.EnableCastleCursorWithLord(CastleController.CursorColor.Yellow, true, this.castleTarget.castleInfo.heroLordIdentifier);

                // Disable user's castle
                this.castleProcessing.EnableCursor(CastleController.CursorColor.Blue, false);
			}
			break;
            // The unit runs from the proposing castle to castleTarget, and
            // OnStateMoveUnitOnMapFinished then advances to ShowResult. During the trip the
            // cursors mark the castles of both lords.
            case SubState.ShowMoveAnimation:
            {
                // Move messenger to kingdom
                MoveUnitOnMapManager.Current.Create(this.castleProcessing, this.castleTarget, MoveUnitOnMapController.Type.Horseman);

                // Disable user's kingdom and other kingdom of castle
                CastleManager.Current.EnableCastleCursor(CastleController.CursorColor.Blue, false, this.castleProcessing.castleInfo.GetLord().CreateCastleInfoList());

                // Enable target kingdom and other kingdom of castle
                CastleManager.Current.EnableCastleCursor(CastleController.CursorColor.Yellow, true, this.castleTarget.castleInfo.GetLord().CreateCastleInfoList());
			}
			break;
			// The action point is spent whether or not the proposal succeeds.
			case SubState.ShowResult:
			{
                // Decrease CP
                this.castleProcessing.castleInfo.actionPoint--;

                // The proposing lord's TryAlly decides the outcome from the target lord and the
                // messenger; only on success is the alliance recorded through castleInfo.Ally.
                if (this.castleProcessing.castleInfo.GetLord().TryAlly(this.castleTarget.castleInfo.heroLordIdentifier, this.heroMessengerIdentifier))
				{
                    this.castleProcessing.castleInfo.Ally(this.castleTarget.castleInfo.heroLordIdentifier);

                    // The player sees the target lord's acceptance; an AI alliance is announced
                    // with the Ally title image and a message naming both lords.
                    if (this.castleProcessing.castleInfo.RuledByPlayer())
                    {
						// Show event
						EventPopupController.Current.Open(HeroSpriteManager.Current.HeroSprite(this.castleTarget.castleInfo.heroLordIdentifier),
							LordInfo.MessageWhenAcceptAlly(), true, 10.0f, 0);
                    }
                    else
                    {
						// Show event
                        EventPopupController.Current.Open(EventPopupController.TitleImage.Ally,
                            MapController.Current.gameInfo.MessageWhenAlliedBetweenAI(this.castleProcessing.castleInfo.heroLordIdentifier, this.castleTarget.castleInfo.heroLordIdentifier),
                            true, 10.0f, 21);
                    }
				}
				else
				{
					// A refused AI proposal shows no popup: advancing from ShowResult at once
					// closes the popup controller and returns to the previous state. The player
					// gets a refusal popup instead.
					if (this.castleProcessing.castleInfo.RuledByPlayer())
					{
						// Show event
						EventPopupController.Current.Open(HeroSpriteManager.Current.HeroSprite(this.castleTarget.castleInfo.heroLordIdentifier),
							LordInfo.MessageWhenDenyAlly(), true, 10.0f, 21);
					}
					else
					{
						this.MoveForwardNextSubState();
					}
				}
			}
			break;
        }
    }

    private void OnSubStateExit()
    {
        // Each case closes what its entry opened; ShowResult opened only a popup.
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
			case SubState.SelectHero:
			{
                // Common Scroll List
                CommonScrollListController.Current.Close();

				// Info Card
				OtherLordInfoCardController.Current.Close();

				// Back Button
				ButtonBackController.Current.Close();

				// Confirm Button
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
			}
			break;
        }
    }

// ==================================
// Events( Want to do after CastleController change to lord king)
// ==================================

	public override void OnStateCommonScrollListHeroSlotSelected(CommonScrollListController controller, CommonScrollSlotHero slot)
	{
		base.OnStateCommonScrollListHeroSlotSelected(controller, slot);

		// Tapping the selected slot clears the messenger; tapping any other slot makes it the only
		// selected one and stores its hero.
		if (slot.selected)
		{
			// Unselect slot
			slot.SetSelected(false);

			// Save messenger
			this.heroMessengerIdentifier = HeroInfo.HeroIdentifierNone();
		}
		else
		{
			// Unselect slot
			controller.SetAllSlotSelected(false);

			// Select slot
			slot.SetSelected(true);

			// Save messenger
			this.heroMessengerIdentifier = slot.heroIdentifier;           
		}
	}

    /// <summary>
    /// Arrival of the horseman moves ShowMoveAnimation on to ShowResult.
    /// </summary>
    public override void OnStateMoveUnitOnMapFinished()
    {
        base.OnStateMoveUnitOnMapFinished();

        // Move to next state
        this.MoveForwardNextSubState();
    }



    /// <summary>
    /// Closing the result popup by timeout ends the command through the ShowResult branch of
    /// MoveForwardNextSubState.
    /// </summary>
    public override void OnStateEventPopupControllerAutoClosed(EventPopupController controller)
	{
		base.OnStateEventPopupControllerAutoClosed(controller);

		// Move to next status
		this.MoveForwardNextSubState();
	}
	/// <summary>
	/// Touching the popup has the same effect as its timeout.
	/// </summary>
	public override void OnStateEventPopupControllerTouched(EventPopupController controller)
	{
		base.OnStateEventPopupControllerTouched(controller);

		// Move to next status
		this.MoveForwardNextSubState();
	}
}
