/*
 * Moves troops from the issuing castle to another castle of the same kingdom. The player picks a
 * linked castle and then sets infantry, lancer and knight amounts on one panel each, and a moving
 * army animation follows. An AI castle passes the destination and the army list in its arguments
 * and goes straight to the animation. The steps follow SubState order with plus-or-minus-one
 * moves, and the three amount steps map to armyInfoList indices 0 to 2 by subtracting
 * SelectArmyInfantryAmount. The action point and SendArmy are applied only after the animation
 * finishes.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class ScenePlayStateSubCommandMilitaryMove : ScenePlayFSMState
{
	/// <summary>
	/// The order drives both the flow and the index math. The three amount steps must stay adjacent
	/// and line up with ArmyInfo.Type values 0, 1 and 2.
	/// </summary>
	private enum SubState
	{
		None,
		
		SelectTargetCastle,
		SelectArmyInfantryAmount,
		SelectArmyLancerAmount,
		SelectArmyKnightAmount,
		ShowAnimation,
	}
	
	private SubState subState;
	private CastleController castleProcessing;
	
	private CastleController castleDestination;
	/// <summary>
	/// Holds one entry per ArmyInfo.Type. It is rebuilt each time SelectTargetCastle is entered, so
	/// going back to castle selection discards the chosen amounts.
	/// </summary>
	private List<ArmyInfo> armyInfoList;
	
	//
	// ScenePlayFSMState base method
	//
	public override void OnStateEnter(params object[] args)
	{
		base.OnStateEnter(args);
		
		if (!(args[0] is CastleController))
		{
			Debug.LogError("ScenePlayStateSubCommandMilitaryMove : EnterState need first parameter as CastleController ");
			return;
		}
		
		castleProcessing = (CastleController)args[0];
	
		if (castleProcessing.castleInfo.RuledByPlayer())
		{
			subState = SubState.None;
			MoveForwardNextSubState();
		}
		else
		{
			// 결정된 시간에는 이미 castleDestination이 정해져서 들어옴. 
			castleDestination = (CastleController)args[1];
			// On the AI path args[1] must be a CastleController and args[2] a List<ArmyInfo>; the
			// list is used directly and later passed to SendArmy.
			armyInfoList = (List<ArmyInfo>)args[2];

			subState = SubState.None;
			// Entering ShowAnimation directly skips every selection step; None plus one would
			// start the player's castle selection.
			OnSubStateEnter(SubState.ShowAnimation);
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
			case SubState.SelectTargetCastle:
			{
				// Clicking the issuing castle, or a castle outside its linked same-kingdom list,
				// steps back, which from this step leaves the state. Other steps ignore castle
				// clicks.
				if (castleController == castleProcessing)
				{
					MoveBackToPreviousSubState();
				}
				else if (!castleProcessing.castleInfo.CreateLinkedCastleInfoListOfKingdom().Contains(castleController.castleInfo)) // linked castle of the same kingdom check
				{
					MoveBackToPreviousSubState();
				}
				else
				{						
					castleDestination = castleController;
					
					MoveForwardNextSubState();
				}
								
			}break;
		}
	}
		
	public override void OnStateEmptySpaceClicked()
	{
		base.OnStateEmptySpaceClicked();
		
		// Empty-space clicks act only during castle selection; the amount steps and the animation
		// ignore them.
		switch (subState)
		{
			case SubState.SelectTargetCastle:
			{
				MoveBackToPreviousSubState();
			}break;
			
			case SubState.ShowAnimation:
			{
				return;
			}
		}
	}
	
	public override void OnStateBackButtonClicked()
	{
		base.OnStateBackButtonClicked();
		
		// In the amount steps back moves one step down. From infantry (2) that is
		// SelectTargetCastle (1), which rebuilds armyInfoList with zero amounts.
		if (subState == SubState.ShowAnimation)
		{
			return;
		}
		
		MoveBackToPreviousSubState();
	}
		
	public override void OnStateButtonConfirmClicked(ButtonConfirmController controller)
	{
		base.OnStateButtonConfirmClicked(controller);
		
		MoveForwardNextSubState();
	}
	
	public override void OnStateCostPanelValueChanged(CostPanelController controller)
	{
		base.OnStateCostPanelValueChanged(controller);
		
		switch (subState)
		{
			case SubState.SelectArmyInfantryAmount:
			case SubState.SelectArmyLancerAmount:
			case SubState.SelectArmyKnightAmount:
			{
				// Index example: in SelectArmyLancerAmount (3), 3 - 2 = 1, so armyInfoList[1] gets
				// the panel value and the training of the castle's own army at index 1.
				armyInfoList[((int)subState) - (int)SubState.SelectArmyInfantryAmount].amount = controller.value;
				armyInfoList[((int)subState) - (int)SubState.SelectArmyInfantryAmount].training = castleProcessing.castleInfo.armyInfoList[((int)subState) - (int)SubState.SelectArmyInfantryAmount].training;
				WarInfoCardController.Current.Open(castleProcessing, castleDestination, armyInfoList);
				
				// Only the last amount step toggles confirm: it opens while closed once the value
				// is above zero, and it closes while open once the total of all three amounts is
				// zero or less.
				if (subState == SubState.SelectArmyKnightAmount)
				{
					// first append
					if (ButtonConfirmController.Current.Active() == false)
					{
						if (controller.value > 0)
						{
							ButtonConfirmController.Current.Open();
						}
					}
					else
					{
						if (ArmyInfo.TotalAmount(armyInfoList) <= 0)
						{
							ButtonConfirmController.Current.Close();
						}
					}
					
				}
			}break;
		}
	}

	public override void OnStateMoveUnitOnMapFinished ()
	{
		base.OnStateMoveUnitOnMapFinished ();
		
		MoveForwardNextSubState();
	}

	//
	// private implementation
	//
	private void MoveBackToPreviousSubState()
	{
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
		switch (subState)
		{
			case SubState.ShowAnimation:
			{
				OnSubStateExit();
				
				// Spends one action point and sends the army only after the animation reports
				// completion.
				castleProcessing.castleInfo.actionPoint--;
				castleProcessing.castleInfo.SendArmy(castleDestination.castleInfo, armyInfoList);
				
				ReturnToPreviousState();				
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
			case SubState.SelectTargetCastle:
			{
				List<CastleController> linkedCastleControllList = CastleManager.Current.CreateCastleControllerList(castleProcessing.castleInfo.CreateLinkedCastleInfoListOfKingdom());
				
				// Yellow cursors are enabled only when at least one linked castle exists.
				if (linkedCastleControllList.Count > 0)
				{
					CastleManager.Current.EnableCastleCursor(CastleController.CursorColor.Yellow, true, linkedCastleControllList);
				}
				
				castleProcessing.EnableCursor(CastleController.CursorColor.Blue, false);
				MessageBarController.Current.Open("Select castle");
				CastleInfoCardController.Current.Open(castleProcessing);
				
				ButtonBackController.Current.Open();
				
				// create army amount controller
				armyInfoList = new List<ArmyInfo>();
				// Appends one entry per type, from 0 up to but not including Max, and sets each
				// entry's type to its index; amounts start empty.
				for (int i = 0; i < (int)ArmyInfo.Type.Max; ++i)
				{
					armyInfoList.AddEmptyData().type = (ArmyInfo.Type)i;
				}
			}break;
			
			case SubState.SelectArmyInfantryAmount:
			case SubState.SelectArmyLancerAmount:
			case SubState.SelectArmyKnightAmount:
			{			
				castleProcessing.EnableCursor(CastleController.CursorColor.Blue, false);
				castleDestination.EnableCursor(CastleController.CursorColor.Yellow, true);
				
				WarInfoCardController.Current.Open(castleProcessing, castleDestination, armyInfoList);
				
				// The castle's own army of this type gives the panel maximum, and the amount
				// already chosen is the panel's starting value.
				ArmyInfo baseArmyInfo = castleProcessing.castleInfo.GetArmyInfo((ArmyInfo.Type)((int)subState - (int)SubState.SelectArmyInfantryAmount));
				ArmyInfo newArmyInfo = armyInfoList[(int)subState - (int)SubState.SelectArmyInfantryAmount];
				
				string unitNameStr = baseArmyInfo.ArmyName();
				int unitMaxValue = baseArmyInfo.amount;
				
				CostPanelController.Current.Open("How many soldiers?\nMax " + unitNameStr + " : " + unitMaxValue.ToString(), newArmyInfo.amount, 0, unitMaxValue);
				
				// must be least 1 member
				if (subState < SubState.SelectArmyKnightAmount || ArmyInfo.TotalAmount(armyInfoList) > 0)
				{					
					// Infantry and lancer always show confirm. The knight step shows it only if
					// earlier steps already chose soldiers, e.g. with infantry 0 and lancer 0 it
					// stays hidden until the knight value rises above zero.
					ButtonConfirmController.Current.Open();
				}
				
				ButtonBackController.Current.Open();
				
			}break;
			
			case SubState.ShowAnimation:
			{				
				castleProcessing.EnableCursor(CastleController.CursorColor.Blue, false);
				castleDestination.EnableCursor(CastleController.CursorColor.Yellow, true);
				
				// Completion arrives through OnStateMoveUnitOnMapFinished, which advances past
				// ShowAnimation and applies the move.
				MoveUnitOnMapManager.Current.Create(castleProcessing, castleDestination, MoveUnitOnMapController.Type.Army);
				
			}break;		
		}	
	}
	
	private void OnSubStateExit()
	{		
		// Closes what the current step opened, so it must run before subState changes.
		switch (subState)
		{
			case SubState.None:
			{
			}break;
			
			case SubState.SelectTargetCastle:
			{
				MessageBarController.Current.Close();
				CastleInfoCardController.Current.Close();
				
				CastleManager.Current.DisableCastleCursor();
				
				ButtonBackController.Current.Close();
			}break;
			
			case SubState.SelectArmyInfantryAmount:
			case SubState.SelectArmyLancerAmount:
			case SubState.SelectArmyKnightAmount:
			{
				CastleManager.Current.DisableCastleCursor();
				
				CostPanelController.Current.Close();
				
				ButtonConfirmController.Current.Close();
				ButtonBackController.Current.Close();
				
				WarInfoCardController.Current.Close();
			}break;
			
			case SubState.ShowAnimation:
			{
				CastleManager.Current.DisableCastleCursor();
			}break;
		}
	}	
}
