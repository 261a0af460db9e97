/*
 * Animates soldiers marching from each given castle to the battle's defender castle, then switches
 * to the state described by the StateChangeInfo. OnStateEnter takes a BattleManager, the list of
 * source castles and the StateChangeInfo, then steps from None into ShowSoldiersMove, creating one
 * mover per listed castle. A move-finished notification advances the state, and from
 * ShowSoldiersMove that calls ChangeState with the stored info.
 */
using UnityEngine;
using System.Collections.Generic;

public class ScenePlayStateShowBattleUnitMoveOnMap : ScenePlayFSMState
{
	#region SubState
	enum SubState
	{
		None,
		ShowSoldiersMove,
	};
	SubState subState;
	#endregion

	#region State
	BattleManager battleManager;
	List<CastleController> castleMoveControllerList;
	ScenePlayFSMState.StateChangeInfo stateChangeInfo;
	#endregion

	#region Override
	public override void OnStateEnter (params object[] args)
	{
		base.OnStateEnter (args);

		if (args.Length != 3 || !(args [0] is BattleManager) || !(args [1] is List<CastleController>) || !(args [2] is ScenePlayFSMState.StateChangeInfo)) {
			Debug.LogError ("ScenePlayStateShowBattleUnitMoveOnMap : EnterState need 2 parameter as BattleManager, List<CastleController> ");
			return;
		}
		battleManager = (BattleManager)args [0];
		castleMoveControllerList = (List<CastleController>)args [1];
		stateChangeInfo = (ScenePlayFSMState.StateChangeInfo)args [2];
		subState = SubState.None;
		MoveForwardNextSubState ();
	}

	public override void OnStateExit ()
	{
		base.OnStateExit ();
	}
		
	#endregion

	#region Logic
	void MoveForwardNextSubState ()
	{
		switch (subState) {
		case SubState.ShowSoldiersMove:
			OnSubStateExit ();
			ChangeState (stateChangeInfo);
			break;
		default:
			OnSubStateExit ();
			OnSubStateEnter (subState + 1);
			break;
		}
	}

	void OnSubStateEnter (SubState newState)
	{
		subState = newState;
		switch (subState) {
		case SubState.ShowSoldiersMove:
			foreach (CastleController castleController in castleMoveControllerList) {
				// Every mover targets the same castle, the battle's defender.
				MoveUnitOnMapManager.Current.Create (castleController, battleManager.castleDefender.GetEventListenerAs<CastleController> (), MoveUnitOnMapController.Type.BattleUnit);
			}
			break;
		}
	}

	void OnSubStateExit ()
	{
		switch (subState) {
		case SubState.None:
			break;
		case SubState.ShowSoldiersMove:
			break;
		}
	}
	#endregion
	public override void OnStateMoveUnitOnMapFinished ()
	{
		base.OnStateMoveUnitOnMapFinished ();
		// Advancing from ShowSoldiersMove performs the stored state change.
		MoveForwardNextSubState ();
	}
}
