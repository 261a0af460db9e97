/*
 * Plays an automatic battle on the map, then resolves it and shows a result when the player takes
 * part. OnStateEnter takes one BattleManager, spends one of the attacker's action points and steps
 * from None into ShowBattle. That substate starts the AutoBattleController animation, colours both
 * sides' castles and loops battle music. When the animation finishes, the whole battle is
 * computed. With a player involved, ShowResult waits for the result animation; otherwise the
 * battle is post-processed at once. Both endings call PostProcessOfBattle and return to the first
 * state unless it switched to ShowEnding.
 */
using UnityEngine;

public class ScenePlayStateShowBattleOnMap : ScenePlayFSMState
{
	#region SubState
	enum SubState
	{
		None,
		ShowBattle,
		ShowResult,
	};
	SubState subState;
	#endregion

	#region State
	BattleManager battleManager;
	#endregion

	#region Override
	public override void OnStateEnter (params object[] args)
	{
		base.OnStateEnter (args);

		if (args.Length != 1 || !(args [0] is BattleManager)) {
			Debug.LogError ("ScenePlayStateShowBattleOnMap : EnterState need one parameter as BattleManager");
			return;
		}
		battleManager = (BattleManager)args [0];
		// Deducted once per entry, before the battle is run.
		battleManager.castleAttacker.actionPoint--;
		subState = SubState.None;
		MoveForwardNextSubState ();
	}

	public override void OnStateExit ()
	{
		base.OnStateExit ();
	}
		
	#endregion

	#region Logic
	/// <summary>
	/// Has only a default branch, so each call advances one substate. It is called only on entry,
	/// taking None to ShowBattle.
	/// </summary>
	void MoveForwardNextSubState ()
	{
		switch (subState) {
		default:
			OnSubStateExit ();
			OnSubStateEnter (subState + 1);
			break;
		}
	}

	void ShowCastleCursor ()
	{
		// The player's side is blue and the other side yellow. The defender's main castle is
		// re-enabled in its side's colour with the flag set to true.
		if (battleManager.GetBattleUnitGroupAttacker ().PlayerTeam ()) {
			CastleManager.Current.EnableCastleCursor (CastleController.CursorColor.Blue,
				false,
				CastleManager.Current.CreateCastleControllerList (battleManager.GetBattleUnitGroupAttacker ().CreateCastleInfoList ()));
			CastleManager.Current.EnableCastleCursor (CastleController.CursorColor.Yellow,
				false,
				CastleManager.Current.CreateCastleControllerList (battleManager.GetBattleUnitGroupDefender ().CreateCastleInfoList ()));
			battleManager.GetBattleUnitGroupDefender ().castleMain.GetEventListenerAs<CastleController> ().EnableCursor (CastleController.CursorColor.Yellow, true);
		} else {
			CastleManager.Current.EnableCastleCursor (CastleController.CursorColor.Yellow,
				false,
				CastleManager.Current.CreateCastleControllerList (battleManager.GetBattleUnitGroupAttacker ().CreateCastleInfoList ()));
			CastleManager.Current.EnableCastleCursor (CastleController.CursorColor.Blue,
				false,
				CastleManager.Current.CreateCastleControllerList (battleManager.GetBattleUnitGroupDefender ().CreateCastleInfoList ()));
			battleManager.GetBattleUnitGroupDefender ().castleMain.GetEventListenerAs<CastleController> ().EnableCursor (CastleController.CursorColor.Blue, true);
		}
	}

	void OnSubStateEnter (SubState newState)
	{
		subState = newState;
		switch (subState) {
		case SubState.ShowBattle:
			// Uses the castle of the first battle unit in the left and right groups, so both
			// battleUnitList collections need at least one entry.
			AutoBattleController.Current.Show (battleManager.castleDefender.GetEventListenerAs<CastleController> (), battleManager.GetBattleUnitGroup (BattleManager.UnitLocation.Left).battleUnitList [0].castleInfo.GetEventListenerAs<CastleController> (), battleManager.GetBattleUnitGroup (BattleManager.UnitLocation.Right).battleUnitList [0].castleInfo.GetEventListenerAs<CastleController> ());
			ShowCastleCursor ();
			AudioClipManager.Current.Play (AudioClipManager.AudioClipIdentifier.BattleOnMap, true);
			break;
		case SubState.ShowResult:
			if (battleManager.WinnerIsPlayer ()) {
				BattleResultController.Current.Open (BattleResultController.TextType.Win);
				AudioClipManager.Current.Play (AudioClipManager.AudioClipIdentifier.BattleWin);
			} else if (battleManager.winner == BattleManager.Winner.None) {
				BattleResultController.Current.Open (BattleResultController.TextType.Draw);
				if (battleManager.GetBattleUnitGroupDefender ().PlayerTeam ()) {
					AudioClipManager.Current.Play (AudioClipManager.AudioClipIdentifier.BattleWin);
				}
			} else {
				BattleResultController.Current.Open (BattleResultController.TextType.Lose);
				AudioClipManager.Current.Play (AudioClipManager.AudioClipIdentifier.BattleLose);
			}
			// Cursors are shown again because leaving ShowBattle disabled them.
			ShowCastleCursor ();
			break;
		}
	}

	void OnSubStateExit ()
	{
		switch (subState) {
		case SubState.None:
			break;
		case SubState.ShowBattle:
			CastleManager.Current.DisableCastleCursor ();
			AudioClipManager.Current.Stop ();
			break;
		case SubState.ShowResult:
			BattleResultController.Current.Close ();
			CastleManager.Current.DisableCastleCursor ();
			break;
		}
	}
	#endregion
	public override void OnStateAutoBattleShowFinished ()
	{
		base.OnStateAutoBattleShowFinished ();
		OnSubStateExit ();
		// The outcome is computed only here, after the animation, so the winner checked in
		// ShowResult comes from this call.
		battleManager.ProcessWholeBattleAutomatically (false);
		// Battles without the player skip the result screen and go straight to post-processing.
		if (battleManager.HasPlayer ()) {
			OnSubStateEnter (SubState.ShowResult);
		} else {
			MapController.Current.PostProcessOfBattle (battleManager);
			if (GetState () != ScenePlayFSMState.State.ShowEnding) {
				ReturnToFirstState ();
			}
		}
	}

	public override void OnStateBattleResultAnimationFinished ()
	{
		base.OnStateBattleResultAnimationFinished ();
		OnSubStateExit ();
		MapController.Current.PostProcessOfBattle (battleManager);
		if (GetState () != ScenePlayFSMState.State.ShowEnding) {
			ReturnToFirstState ();
		}
	}
}
