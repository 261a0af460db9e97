/*
 * Moves heroes from one castle to a castle picked from CreateCastleListOfKingdom(false). For a
 * castle ruled by the player, the user picks the target and one or more heroes, then a hero unit
 * travels on the map. For other castles, the caller supplies the target and one hero, and the
 * state starts at the travel animation. UI for each sub-state opens in OnSubStateEnter and closes
 * in OnSubStateExit. The move is applied and an action point spent only after the animation
 * finishes, and then the scene returns to its first state.
 */
using System.Collections.Generic;
using UnityEngine;

public class ScenePlayStateSubCommandHeroMove : ScenePlayFSMState
{
	/// <summary>
	/// Order matters, since navigation adds or subtracts one.
	/// </summary>
	enum SubState
	{
		None, SelectTarget, SelectHero, ShowAnimation
	}
	SubState subState;

	CastleController castleProcessing;
	List<CastleController> castleTargetCandidateList;
	CastleController castleTarget;
	/// <summary>
	/// Heroes chosen to move; the list is cleared on each entry into SelectHero.
	/// </summary>
	List<int> heroIdentifierListSelected;

	public override void OnStateEnter (params object[] args)
	{
		base.OnStateEnter (args);
		if (!(args[0] is CastleController))
		{
			Debug.LogError ("ScenePlayStateSubCommandHeroMove : EnterState need first parameter as CastleController ");
			return;
		}
		castleProcessing = (CastleController)args [0];
		if (castleProcessing.castleInfo.RuledByPlayer())
		{
			castleTargetCandidateList = CastleManager.Current.CreateCastleControllerList(castleProcessing.castleInfo.CreateCastleListOfKingdom(false));
			heroIdentifierListSelected = new List<int> ();
			subState = SubState.None;
			MoveForwardNextSubState ();
		}
		else
		{
			// Here argument 1 is a CastleInfo resolved to its controller, and argument 2 is a
			// single hero identifier as an int.
			castleTarget = ((CastleInfo)args [1]).GetEventListenerAs<CastleController> ();
			heroIdentifierListSelected = new List<int> ();
			heroIdentifierListSelected.Add ((int)args [2]);
			subState = SubState.None;
			OnSubStateEnter (SubState.ShowAnimation);
		}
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
			if (castleTargetCandidateList.Contains (castleController))
			{
				castleTarget = castleController;
				MoveForwardNextSubState ();
			} else
			{
				MoveBackToPreviousSubState ();
			}
			break;
		default:
			// In SelectHero a castle click acts like empty space and steps back to SelectTarget.
			OnStateEmptySpaceClicked ();
			break;
		}
		
	}

	public override void OnStateEmptySpaceClicked ()
	{
		base.OnStateEmptySpaceClicked ();
		// Input is ignored while the hero unit is travelling.
		if(subState == SubState.ShowAnimation)
		{
			return;
		}
		MoveBackToPreviousSubState ();
	}

	public override void OnStateBackButtonClicked ()
	{
		base.OnStateBackButtonClicked ();
		if(subState == SubState.ShowAnimation)
		{
			return;
		}
		MoveBackToPreviousSubState ();
	}


	public override void OnStateButtonConfirmClicked (ButtonConfirmController controller)
	{
		base.OnStateButtonConfirmClicked (controller);
		// Advances from whatever sub-state is current; this state opens the confirm button only
		// when a hero slot is selected.
		MoveForwardNextSubState ();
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
		// The move is applied after the exit cleanup, and ReturnToFirstState is used rather than
		// the previous state.
		case SubState.ShowAnimation:
			OnSubStateExit ();
			castleProcessing.castleInfo.actionPoint--;
			castleProcessing.castleInfo.MoveHeroTo (castleTarget.castleInfo, heroIdentifierListSelected);
			ReturnToFirstState ();
			break;
		}
	}


	void OnSubStateEnter (SubState newState)
	{
		subState = newState;
		switch (subState)
		{
		case SubState.SelectTarget:
			MessageBarController.Current.Open ("Select castle");
			ButtonBackController.Current.Open ();
			castleProcessing.EnableCursor (CastleController.CursorColor.Blue, false);
			CastleManager.Current.EnableCastleCursor (CastleController.CursorColor.Yellow, true, castleTargetCandidateList);
			CastleInfoCardController.Current.Open(castleProcessing);
			break;
		case SubState.SelectHero:
			heroIdentifierListSelected.Clear ();
			CommonScrollListController.Current.Open ("Select hero");
			// No confirm button yet; it opens with the first selected hero.
			CommonScrollListController.Current.AddHero(castleProcessing.castleInfo.CreateHeroInfoList ());
			CastleInfoCardController.Current.Open (castleProcessing);
			ButtonBackController.Current.Open ();
			castleProcessing.EnableCursor (CastleController.CursorColor.Blue, true);
			castleTarget.EnableCursor (CastleController.CursorColor.Yellow, false);
			break;
		case SubState.ShowAnimation:
			MoveUnitOnMapManager.Current.Create (castleProcessing, castleTarget, MoveUnitOnMapController.Type.Hero);
			castleProcessing.EnableCursor (CastleController.CursorColor.Blue, false);
			castleTarget.EnableCursor (CastleController.CursorColor.Yellow , true);
			break;
		}
	}
	
	void OnSubStateExit()
	{
		switch (subState)
		{
		case SubState.None:
			break;
		case SubState.SelectTarget:
			MessageBarController.Current.Close ();
			CastleInfoCardController.Current.Close ();
			ButtonBackController.Current.Close ();
			CastleManager.Current.DisableCastleCursor ();
			break;
		case SubState.SelectHero:
			CommonScrollListController.Current.Close();
			CastleInfoCardController.Current.Close ();
			ButtonBackController.Current.Close ();
			ButtonConfirmController.Current.Close ();
			CastleManager.Current.DisableCastleCursor ();
			break;
		case SubState.ShowAnimation:
			CastleManager.Current.DisableCastleCursor ();
			break;
		}
	}
	
	public override void OnStateCommonScrollListHeroSlotSelected (CommonScrollListController controller, CommonScrollSlotHero slot)
	{
		base.OnStateCommonScrollListHeroSlotSelected (controller, slot);
		// More than one hero can be chosen: each click toggles one hero in or out of the list.
		// Confirm is hidden again when the list becomes empty, so an empty move cannot be
		// confirmed.
		if(slot.selected)
		{
			slot.SetSelected (false);
			heroIdentifierListSelected.Remove (slot.heroIdentifier);
			if(heroIdentifierListSelected.Count==0)
			{
				ButtonConfirmController.Current.Close ();
			}
		}
		else
		{
			slot.SetSelected (true);
			ButtonConfirmController.Current.Open ();
			heroIdentifierListSelected.Add (slot.heroIdentifier);
		}
	}

	public override void OnStateMoveUnitOnMapFinished ()
	{
		base.OnStateMoveUnitOnMapFinished ();
		// The end of the animation applies the move through the ShowAnimation case.
		MoveForwardNextSubState ();
	}
}
