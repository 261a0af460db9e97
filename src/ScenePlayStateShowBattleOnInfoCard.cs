/*
 * Plays a battle on the info card, then shows its result. OnStateEnter takes one BattleManager,
 * spends one action point of the attacking castle, locks camera input and starts the card battle
 * in ShowBattle. When the card reports the battle finished, ShowResult shows Win, Draw or Lose
 * with a sound. When the result animation ends, MapController post-processes the battle and the
 * machine returns to its first state unless post-processing switched to ShowEnding. OnStateExit
 * restores camera input.
 */
using UnityEngine;

public class ScenePlayStateShowBattleOnInfoCard : ScenePlayFSMState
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
	ScenePlayFSMState.State nextState;
	#endregion

	#region Override
	public override void OnStateEnter (params object[] args)
	{
		base.OnStateEnter (args);

		if (args.Length != 1 || !(args [0] is BattleManager)) {
			Debug.LogError ("ScenePlayStateShowBattleOnInfoCard : EnterState need one parameter as BattleManager");
			return;
		}
		battleManager = (BattleManager)args [0];
		// Deducted once per entry, before the battle is shown, whatever the outcome.
		battleManager.castleAttacker.actionPoint--;
		subState = SubState.None;
		// Paired with ProcessPlayerInput (true) in OnStateExit.
		MapCamera.Current.ProcessPlayerInput (false);
		OnSubStateEnter (SubState.ShowBattle);
	}

	public override void OnStateExit ()
	{
		base.OnStateExit ();
		MapCamera.Current.ProcessPlayerInput (true);
	}

	public override void OnStateBattleInfoCardBattleFinished (BattleInfoCardManager battleInfoCardManager, BattleManager battleManager)
	{
		base.OnStateBattleInfoCardBattleFinished (battleInfoCardManager, battleManager);
		// The ShowBattle UI and its audio are closed before the result is shown.
		OnSubStateExit ();
		OnSubStateEnter (SubState.ShowResult);
	}
		
	#endregion

	#region Logic
	void OnSubStateEnter (SubState newState)
	{
		subState = newState;
		switch (subState) {
		case SubState.ShowBattle:
			BattleInfoCardManager.Current.Open (battleManager);
			BattleInfoCardManager.Current.StartBattle ();
			break;
		case SubState.ShowResult:
			BattleInfoCardManager.Current.Open ();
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
			break;
		}
	}

	void OnSubStateExit ()
	{
		switch (subState) {
		case SubState.ShowBattle:
			BattleInfoCardManager.Current.Close ();
			AudioClipManager.Current.Stop ();
			break;
		case SubState.ShowResult:
			BattleInfoCardManager.Current.Close ();
			BattleResultController.Current.Close ();
			break;
		}
	}
	public override void OnStateBattleResultAnimationFinished ()
	{
		base.OnStateBattleResultAnimationFinished ();
		OnSubStateExit ();
		MapController.Current.PostProcessOfBattle (battleManager);
		// Post-processing may have put the machine in ShowEnding. Returning to the first state
		// only otherwise keeps the ending from being overridden.
		if (GetState () != ScenePlayFSMState.State.ShowEnding) {
			ReturnToFirstState ();
		}
	}
	#endregion
}
