/*
 * Runs the scout command as a small sub-state machine. For a player-ruled castle, the player picks
 * a target castle, then a free hero there, then a messenger from their own castle and then a gold
 * cost; a horseman animation follows, and a result popup ends the command. For an AI castle, the
 * hero, messenger and cost come in the enter arguments and the flow jumps straight to the result.
 * Forward and back moves step the SubState value by one, and every change runs OnSubStateExit for
 * the old step before OnSubStateEnter for the new one, which opens and closes the panels and
 * cursors. The input handlers only update the chosen fields and then move forward or back.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class ScenePlayStateSubCommandHeroScout : ScenePlayFSMState
{
	/// <summary>
	/// Forward and back moves add or subtract one from this value, so the member order is the flow
	/// order. None is the starting point before the first real step.
	/// </summary>
	private enum SubState
	{
		None,

		SelectTargetCastle,
		SelectHero,
		SelectMessenger,
		SelectCost,
		ShowMoveAnimation,
		ShowResult,
	}
	
	private SubState subState;
	private CastleController castleProcessing;
	
	/// <summary>
	/// Filled only on the player path in OnStateEnter. Castle clicks in the selection steps are
	/// checked against this list.
	/// </summary>
	private List<CastleController> castleTargetCandidateList;
	private CastleController castleTarget;
	/// <summary>
	/// Zero means no hero is chosen, and confirm in SelectHero is ignored while it stays zero.
	/// </summary>
	private int heroIdentifierSelected;
	/// <summary>
	/// Zero means no messenger is chosen; it is passed to TryScoutFreeHero as it stands.
	/// </summary>
	private int heroIdentifierMessenger;
	/// <summary>
	/// Gold offered, reported by the cost panel; it is reset to zero each time SelectCost is
	/// entered.
	/// </summary>
	private int cost;

	//
	// ScenePlayFSMState base method
	//
	public override void OnStateEnter(params object[] args)
	{
		base.OnStateEnter(args);
		
		// With a wrong first argument the method logs and returns without entering any sub-state,
		// so no panel is opened.
		if (!(args[0] is CastleController))
		{
			Debug.LogError("ScenePlayStateSubCommandHeroScout : EnterState need first parameter as CastleController ");
			return;
		}
		
		castleProcessing = (CastleController)args[0];
		
		if (castleProcessing.castleInfo.RuledByPlayer())
		{
			// Candidates come from a gameInfo query keyed by this castle's heroLordIdentifier and
			// are turned into controllers for cursor display and click checks.
			castleTargetCandidateList = CastleManager.Current.CreateCastleControllerList(MapController.Current.gameInfo.CreateScoutPossibleFreeHeroExistingCastleList(castleProcessing.castleInfo.heroLordIdentifier));

			// Starting from None, MoveForwardNextSubState exits None, which does nothing, and
			// enters SelectTargetCastle.
			subState = SubState.None;
			MoveForwardNextSubState();
		}
		else // AI Processing
		{
			// The AI path expects args[1] to args[3] to be boxed ints for the selected hero, the
			// messenger and the cost; any other type makes the cast throw.
			heroIdentifierSelected = (int)args[1];
			heroIdentifierMessenger = (int)args[2];
			cost = (int)args[3];
			
			// The target is the castle that the selected free hero currently belongs to, looked up
			// through gameInfo.
			castleTarget = MapController.Current.gameInfo.GetCastle(MapController.Current.gameInfo.GetFreeHeroInfo(heroIdentifierSelected).castleIdentifier).GetEventListenerAs<CastleController>();

			subState = SubState.None;
			// OnSubStateEnter is called directly rather than MoveForwardNextSubState, because None
			// plus one would start the player's castle selection.
			OnSubStateEnter(SubState.ShowResult);
		}
	}
		
	public override void OnStateExit()
	{
		base.OnStateExit();
	}
		
	public override void OnStateCastleSelected(CastleController castleController)
	{
		base.OnStateCastleSelected(castleController);
		 
		switch (subState)
		{
			// Clicking a candidate advances to hero selection; any other castle steps back, and
			// from this step that leaves the whole state.
			case SubState.SelectTargetCastle:
			{
				if (castleTargetCandidateList.Contains(castleController))
				{
					castleTarget = castleController;
					MoveForwardNextSubState();
				}
				else
				{
					MoveBackToPreviousSubState();
				}

				return;
			}
			
			// Clicking another candidate while choosing a hero re-enters SelectHero for that
			// castle, which rebuilds the hero list and clears the previous pick.
			case SubState.SelectHero:
			{
				if (castleTargetCandidateList.Contains(castleController))
				{
					castleTarget = castleController;
					
					OnSubStateExit();
					OnSubStateEnter(SubState.SelectHero);
				}
				else
				{
					MoveBackToPreviousSubState();
				}
				
				return;
			}
		}

		// In the remaining sub-states a castle click is handled as an empty-space click.
		OnStateEmptySpaceClicked();
	}

	public override void OnStateCommonScrollListHeroSlotSelected(CommonScrollListController controller, CommonScrollSlotHero slot)
	{
		base.OnStateCommonScrollListHeroSlotSelected(controller, slot);
		
		switch (subState)
		{
			case SubState.SelectHero:
			{
				// This is a toggle. Clicking the selected slot clears the pick and hides confirm,
				// and clicking any other slot deselects all first. At most one hero is therefore
				// picked, and confirm shows only while one is.
				if (slot.selected)
				{
					heroIdentifierSelected = 0;

					slot.SetSelected(false);
					ButtonConfirmController.Current.Close();
				}
				else
				{
					controller.SetAllSlotSelected(false);
					slot.SetSelected(true);
					heroIdentifierSelected = slot.heroIdentifier;
					
					ButtonConfirmController.Current.Open();
				}					
			}break;
			
			case SubState.SelectMessenger:
			{
				// Same toggle for the messenger, but the confirm button stays open, so confirming
				// with no messenger (zero) is allowed.
				if (slot.selected)
				{
					heroIdentifierMessenger = 0;
					
					slot.SetSelected(false);
				}
				else
				{
					controller.SetAllSlotSelected(false);
					slot.SetSelected(true);
					heroIdentifierMessenger = slot.heroIdentifier;
				}
			}break;
		}
	}
	
	public override void OnStateCostPanelValueChanged(CostPanelController controller)
	{
		base.OnStateCostPanelValueChanged(controller);
		
		// The panel was opened with the castle's gold as its upper value; cost keeps whatever
		// value the panel reports.
		cost = controller.value;
	}

	public override void OnStateMoveUnitOnMapFinished ()
	{
		base.OnStateMoveUnitOnMapFinished ();
		
		// The only unit move here is the horseman, so finishing it advances from ShowMoveAnimation
		// to ShowResult.
		MoveForwardNextSubState();
	}
		
	public override void OnStateEmptySpaceClicked()
	{
		base.OnStateEmptySpaceClicked();

		// Empty-space clicks are ignored from SelectCost onward and step back in the earlier
		// steps.
		switch (subState)
		{
			case SubState.SelectCost:
			case SubState.ShowMoveAnimation:
			case SubState.ShowResult:
			{
				return;
			}
		}

		MoveBackToPreviousSubState();
	}

	public override void OnStateBackButtonClicked()
	{
		base.OnStateBackButtonClicked();

		// Unlike empty space, the back button still works in SelectCost; it is ignored only during
		// the animation and the result.
		switch (subState)
		{
			case SubState.ShowMoveAnimation:
			case SubState.ShowResult:
			{
				return;
			}
		}

		MoveBackToPreviousSubState();
	}
	
	public override void OnStateButtonConfirmClicked(ButtonConfirmController controller)
	{
		base.OnStateButtonConfirmClicked(controller);
		
		switch (subState)
		{
			// Hero selection needs a picked hero. Every other step advances on confirm without a
			// check.
			case SubState.SelectHero:
			{
				if (heroIdentifierSelected != 0)
				{
					MoveForwardNextSubState();
				}
			}break;

			default:
			{
				MoveForwardNextSubState();
			}break;
		}

	}
	
	public override void OnStateEventPopupControllerAutoClosed (EventPopupController controller) 
	{
		base.OnStateEventPopupControllerAutoClosed(controller);
		
		// Closing the result popup, by timeout or by touch, advances from ShowResult, and that
		// ends the state.
		MoveForwardNextSubState();
	}
		
	public override void OnStateEventPopupControllerTouched (EventPopupController controller) 
	{
		base.OnStateEventPopupControllerTouched(controller);

		MoveForwardNextSubState();
	}

	//
	// private implementation
	//
	private void MoveBackToPreviousSubState()
	{
		// Going back from the first step leaves the state. Any other step re-enters the one before
		// it, e.g. SelectCost (4) goes to SelectMessenger (3).
		switch (subState)
		{
			case SubState.SelectTargetCastle:
			{
				OnSubStateExit();
				ReturnToPreviousState();
				
				return;
			}
		}

		OnSubStateExit();				
		OnSubStateEnter(subState - 1);
	}

	private void MoveForwardNextSubState()				
	{
		// Going forward from ShowResult returns to the previous state. Any other step enters the
		// next one, e.g. None (0) goes to SelectTargetCastle (1).
		switch (subState)
		{
			case SubState.ShowResult:
			{
				OnSubStateExit();
				ReturnToPreviousState();
				return;
			}
		}

		OnSubStateExit();
		OnSubStateEnter(subState + 1);		
	}
		
	private void OnSubStateEnter(SubState newState)
	{
		// subState is set before the switch, so handlers fired during this setup already see the
		// new step.
		subState = newState;
				
		switch (subState)
		{			
			case SubState.SelectTargetCastle:
			{
				MessageBarController.Current.Open("Select castle");
				
				ButtonBackController.Current.Open();
				
				castleProcessing.EnableCursor(CastleController.CursorColor.Blue, false);
				
				CastleManager.Current.EnableCastleCursor(CastleController.CursorColor.Yellow, true, castleTargetCandidateList);
				
			}break;
			
			case SubState.SelectHero:
			{				
				// The pick is cleared on every entry, so confirm needs a fresh choice even after
				// coming back here.
				heroIdentifierSelected = 0;
				
				CommonScrollListController.Current.Open("Select hero");
				
				// The list shows the free heroes of castleTarget, not of the castle issuing the
				// command.
				List<FreeHeroInfo> availableFreeHeroInfoList = castleTarget.castleInfo.CreateFreeHeroInfoList();
				foreach (FreeHeroInfo freeHeroInfo in availableFreeHeroInfoList)
				{
					CommonScrollListController.Current.AddHero(freeHeroInfo.heroInfo.identifier);
				}

				CastleInfoCardController.Current.Open(castleTarget);

				ButtonBackController.Current.Open();
				
				// cursor
				castleProcessing.EnableCursor(CastleController.CursorColor.Blue, false);
				
				// Cursors: all candidates are gray, the issuing castle is blue only if it is also
				// a candidate, and the current target is yellow on top.
				CastleManager.Current.EnableCastleCursor(CastleController.CursorColor.Gray, true, castleTargetCandidateList);

				if (castleTargetCandidateList.Contains(castleProcessing))
				{
					castleProcessing.EnableCursor(CastleController.CursorColor.Blue, true);
				}

				castleTarget.EnableCursor(CastleController.CursorColor.Yellow, true);
				
			}break;
			
			case SubState.SelectMessenger:
			{
				heroIdentifierMessenger = 0;
				
				CommonScrollListController.Current.Open("Select messenger");
				
				// hero list with command action true
				List<HeroInfo> availableHeroInfoList = castleProcessing.castleInfo.CreateHeroInfoListWithAction(true);
				// Messengers are the heroes of the issuing castle returned by
				// CreateHeroInfoListWithAction(true), with the charm ability highlighted on each
				// slot.
				foreach (HeroInfo heroInfo in availableHeroInfoList)
				{
					CommonScrollListController.Current.AddHero(heroInfo.identifier).SetHighlight(ScriptDefinition.THEKING_HERO_ABILITY_TYPE.THEKING_HERO_ABILITY_TYPE_CHARM);
				}
				
				CastleInfoCardController.Current.Open(castleProcessing);
				
				ButtonBackController.Current.Open();
				ButtonConfirmController.Current.Open();
				
				// cursor
				castleTarget.EnableCursor(CastleController.CursorColor.Yellow, false);

				castleProcessing.EnableCursor(CastleController.CursorColor.Blue, true);
			}break;
			
			case SubState.SelectCost:
			{
				// Reset to match the panel's starting value of zero, so the cost stays zero if the
				// player confirms without touching the panel.
				cost = 0;
				
				CastleInfoCardController.Current.Open(castleProcessing);
				
				CostPanelController.Current.Open("How much do you like to pay?\nMax Gold : " + castleProcessing.castleInfo.parameterInfo.gold.ToString(), 0, 0, castleProcessing.castleInfo.parameterInfo.gold);
				
				ButtonBackController.Current.Open();
				ButtonConfirmController.Current.Open();

				// cursor
				castleTarget.EnableCursor(CastleController.CursorColor.Yellow, true);
				castleProcessing.EnableCursor(CastleController.CursorColor.Blue, false);
							
			}break;
			
			case SubState.ShowMoveAnimation:
			{				
				// The move-finished callback (OnStateMoveUnitOnMapFinished) is what advances past
				// this step.
				MoveUnitOnMapManager.Current.Create(castleProcessing, castleTarget, MoveUnitOnMapController.Type.Horseman);

				// cursor				
				castleTarget.EnableCursor(CastleController.CursorColor.Yellow, true);
				castleProcessing.EnableCursor(CastleController.CursorColor.Blue, false);
			}break;
			
			case SubState.ShowResult:
			{
				string messageStr = string.Empty;

				// One action point is spent before the attempt, whether it succeeds or fails, on
				// both the player and the AI paths.
				castleProcessing.castleInfo.actionPoint--;
				
				bool successRecruit = false;
				// TryScoutFreeHero decides the outcome. The success message is built first, and
				// only then does ScoutFreeHero apply the result with the selected hero and the
				// cost.
				if (castleProcessing.castleInfo.TryScoutFreeHero(heroIdentifierSelected, heroIdentifierMessenger, cost))
				{
					messageStr = HeroInfo.MessageWhenRecruitSuccess(castleProcessing.castleInfo.identifier, heroIdentifierSelected);
					
					castleProcessing.castleInfo.ScoutFreeHero(heroIdentifierSelected, cost);
					
					successRecruit = true;
				}
				else
				{
					messageStr = HeroInfo.MessageWhenRecruitFail();

					successRecruit = false;
				}

				// Popup choice: on success the player sees the hero sprite and an AI castle shows
				// the Ally title. On failure the player sees the hero sprite, and an AI castle
				// shows no popup.
				if (successRecruit)
				{		
					if (castleProcessing.castleInfo.RuledByPlayer())
					{
						EventPopupController.Current.Open(HeroSpriteManager.Current.HeroSprite(heroIdentifierSelected), messageStr, true, 10.0f, 0);
					}
					else
					{
						EventPopupController.Current.Open(EventPopupController.TitleImage.Ally, messageStr, true, 10.0f, 21);
					}
				}
				else
				{
					if (castleProcessing.castleInfo.RuledByPlayer())
					{
						EventPopupController.Current.Open(HeroSpriteManager.Current.HeroSprite(heroIdentifierSelected), messageStr, true, 10.0f, 21);
					}
					else
					{
						// With no popup to close, an AI failure advances at once; that exits
						// ShowResult and returns to the previous state while still inside this
						// method.
						MoveForwardNextSubState();
					}
				}
			}break;
		}	
	}
	
	/// <summary>
	/// Closes what the current step opened, so it must run while subState still holds the step
	/// being left.
	/// </summary>
	private void OnSubStateExit()
	{		
		switch (subState)
		{
			case SubState.None:
			{
			}break;

			case SubState.SelectTargetCastle:
			{				
				MessageBarController.Current.Close();
				
				ButtonBackController.Current.Close();				
				
				CastleManager.Current.DisableCastleCursor();
				
				CastleInfoCardController.Current.Close();
			}break;

			case SubState.SelectHero:
			{
				CommonScrollListController.Current.Close();
				
				CastleInfoCardController.Current.Close();
				
				ButtonBackController.Current.Close();
				ButtonConfirmController.Current.Close();
				
				CastleManager.Current.DisableCastleCursor();
			}break;

			case SubState.SelectMessenger:
			{
				CommonScrollListController.Current.Close();
				
				CastleInfoCardController.Current.Close();
				
				ButtonBackController.Current.Close();
				ButtonConfirmController.Current.Close();
				
				CastleManager.Current.DisableCastleCursor();
			}break;
			
			case SubState.SelectCost:
			{
				CastleInfoCardController.Current.Close();
				
				CostPanelController.Current.Close();
				
				ButtonBackController.Current.Close();
				ButtonConfirmController.Current.Close();
				
				CastleManager.Current.DisableCastleCursor();
			}break;
			
			case SubState.ShowMoveAnimation:
			{
				// Only cursors remain to clear here; the moving unit is handled by
				// MoveUnitOnMapManager.
				CastleManager.Current.DisableCastleCursor();
			}break;			

			case SubState.ShowResult:
			{
				EventPopupController.Current.Close();
			}break;
		}
	}	

}
