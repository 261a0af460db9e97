/*
 * Shows the military info card for one castle with a back button. Any castle click, empty-space
 * click or back press returns to the previous state, and OnStateExit closes both panels.
 */
using UnityEngine;

public class ScenePlayStateSubCommandMilitaryInfo : ScenePlayFSMState
{
	//
	// ScenePlayFSMState base method
	//
	public override void OnStateEnter(params object[] args)
	{
		base.OnStateEnter(args);
		
		// With a wrong argument nothing opens, but the handlers still return to the previous
		// state.
		if (args.Length != 1 || !(args[0] is CastleController))
		{
			Debug.LogError("ScenePlayStateSubCommandMilitaryInfo : EnterState need one parameter as CastleController ");
			return;
		}
		
		MilitaryInfoCardController.Current.Open((CastleController)args[0]);
		ButtonBackController.Current.Open();
	}
		
	public override void OnStateExit()
	{
		base.OnStateExit();

		MilitaryInfoCardController.Current.Close();
		ButtonBackController.Current.Close();
	}
		
	public override void OnStateCastleSelected(CastleController castleController)
	{
		base.OnStateCastleSelected(castleController);
		
		ReturnToPreviousState();
	}
		
	public override void OnStateEmptySpaceClicked()
	{
		base.OnStateEmptySpaceClicked();
		
		ReturnToPreviousState();
	}
		
	public override void OnStateBackButtonClicked()
	{
		base.OnStateBackButtonClicked();
		
		ReturnToPreviousState();
	}
}
