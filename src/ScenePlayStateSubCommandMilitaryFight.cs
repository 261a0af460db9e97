/*
 * Lets the player choose an enemy castle linked to the issuing castle, confirm the attack, and
 * then hand control to the battle-preparation state with a newly initialized BattleManager. The
 * two steps follow SubState order and move by plus or minus one. Back from the first step leaves
 * the state, and confirm from the second starts the battle. Every empty-space click and back press
 * steps back.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class ScenePlayStateSubCommandMilitaryFight : ScenePlayFSMState
{
	/// <summary>
	/// Member order is the flow order, because forward and back moves add or subtract one.
	/// </summary>
	private enum SubState
	{
		None,

		SelectAttackTarget,
		SelectAttackTargetConfirm,
	}
	
	private SubState subState;
	private CastleController castleProcessing;
	
	private List<CastleController> castleTargetCandidateList;
	private CastleController castleAttackTarget;
	
	/// <summary>
	/// Holds the castle clicked in SelectAttackTarget; it becomes castleAttackTarget only when the
	/// confirm step is entered.
	/// </summary>
	private CastleController castleClicked;

	//
	// ScenePlayFSMState base method
	//
	public override void OnStateEnter(params object[] args)
	{
		base.OnStateEnter(args);
		
		// Exactly one argument is accepted; otherwise the method logs and no sub-state is entered.
		if (args.Length != 1 || !(args[0] is CastleController))
		{
			Debug.LogError("ScenePlayStateSubCommandMilitaryFight : EnterState need one parameter as CastleController ");
			return;
		}
		
		castleProcessing = (CastleController)args[0];
		
		// Candidates are the castles from CreateLinkedCastleInfoListOfEnemy(false, true), turned
		// into controllers.
		castleTargetCandidateList = CastleManager.Current.CreateCastleControllerList(castleProcessing.castleInfo.CreateLinkedCastleInfoListOfEnemy(false, true));
				
		subState = SubState.None;
		MoveForwardNextSubState();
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
			case SubState.SelectAttackTarget:
			{
				// A non-candidate click steps back, which from this first step leaves the state.
				if (castleTargetCandidateList.Contains(castleController))
				{
					castleClicked = castleController;

					MoveForwardNextSubState();
				}
				else
				{
					MoveBackToPreviousSubState();
				}

				return;
			}
		}

		// In the confirm step any castle click counts as an empty-space click and returns to
		// target selection.
		OnStateEmptySpaceClicked();
	}
	
	public override void OnStateEmptySpaceClicked()
	{
		base.OnStateEmptySpaceClicked();

		MoveBackToPreviousSubState();
	}

	public override void OnStateBackButtonClicked()
	{
		base.OnStateBackButtonClicked();

		MoveBackToPreviousSubState();
	}
	
	public override void OnStateButtonConfirmClicked(ButtonConfirmController controller)
	{
		base.OnStateButtonConfirmClicked(controller);
		
		// Confirm always advances; the first step never opens the confirm button, so in practice
		// this fires from the confirm step.
		MoveForwardNextSubState();
	}

	//
	// private implementation
	//
	private void MoveBackToPreviousSubState()
	{
		switch (subState)
		{
			case SubState.SelectAttackTarget:
			{
				OnSubStateExit();
				ReturnToPreviousState();
				
				return;
			}
		}

		OnSubStateExit();				
		// Going back from the confirm step re-enters SelectAttackTarget, which restores all the
		// candidate cursors.
		OnSubStateEnter(subState - 1);
	}

	private void MoveForwardNextSubState()				
	{
		switch (subState)
		{
			case SubState.SelectAttackTargetConfirm:
			{
				// The battle-preparation card is filled before the sub-state panels close. The new
				// state is then pushed with the manager and a null second argument, instead of
				// returning to the previous state.
				BattlePrepareCardController.Current.InitializeContents(castleProcessing);
				OnSubStateExit();
				
				// create battle manager
				BattleManager	battleManager = new BattleManager();
				
				battleManager.InitializeBattle(castleProcessing.castleInfo, castleAttackTarget.castleInfo);
				
				// change state to prepare for battle
				PushState(ScenePlayFSMState.State.PrepareForBattle, new object [] { battleManager, null });
				
				return;
			}
		}

		OnSubStateExit();
		OnSubStateEnter(subState + 1);		
	}
		
	private void OnSubStateEnter(SubState newState)
	{
		subState = newState;
				
		switch (subState)
		{			
			case SubState.SelectAttackTarget:
			{
				MessageBarController.Current.Open("Select castle to attack");
				
				ButtonBackController.Current.Open();
				
				castleProcessing.EnableCursor(CastleController.CursorColor.Blue, false);

				CastleManager.Current.EnableCastleCursor(CastleController.CursorColor.Yellow, true, castleTargetCandidateList);
				
				CastleInfoCardController.Current.Open(castleProcessing);
			}break;
			
			case SubState.SelectAttackTargetConfirm:
			{
				// Copying the click here means re-entering this step always shows the most
				// recently clicked castle.
				castleAttackTarget = castleClicked;
				
				MessageBarController.Current.Open("Attack?");
				
				CastleInfoCardController.Current.Open(castleAttackTarget);
				
				ButtonBackController.Current.Open();
				ButtonConfirmController.Current.Open();
				
				castleProcessing.EnableCursor(CastleController.CursorColor.Blue, false);
				
				castleAttackTarget.EnableCursor(CastleController.CursorColor.Yellow, true);
			}break;
		}	
	}
	
	private void OnSubStateExit()
	{		
		switch (subState)
		{
			case SubState.None:
			{
			}break;
			
			case SubState.SelectAttackTarget:
			{
				MessageBarController.Current.Close();
				
				CastleInfoCardController.Current.Close();
				
				ButtonBackController.Current.Close();
				ButtonConfirmController.Current.Close();
				
				CastleManager.Current.DisableCastleCursor();
			}break;

			case SubState.SelectAttackTargetConfirm:
			{
				MessageBarController.Current.Close();
				
				ButtonBackController.Current.Close();
				ButtonConfirmController.Current.Close();
				
				CastleManager.Current.DisableCastleCursor();
				
				CastleInfoCardController.Current.Close();
			}break;
		}
	}	
}
