/*
 * Idle state of the player's turn. It prompts for a castle, highlights the castles of the player's
 * lord, and opens the turn-over, option and lord info controls, which OnStateExit closes.
 * Selecting a player-owned castle pushes PlayerCastleSelected, and any other castle pushes
 * OtherCastleSelected. Ending the turn autosaves and then sets MoveCameraToPlayAI. The option
 * button pushes the in-game menu scene.
 */
using UnityEngine;
public class ScenePlayStateStandby : ScenePlayFSMState
{
	#region Override
	public override void OnStateEnter (params object[] args)
	{
		base.OnStateEnter (args);

		MessageBarController.Current.Open ("Select your castle to command");
		CastleManager.Current.EnableCastleCursorWithLord (CastleController.CursorColor.Blue,
			true,
			MapController.Current.gameInfo.playerLordIdentifier);

		ButtonTurnOverController.Current.Open ();
        ButtonOptionController.Current.Open ();
		PlayerLordInfoCardController.Current.Open ();
	}

	public override void OnStateExit ()
	{
		base.OnStateExit ();

		MessageBarController.Current.Close ();
		CastleManager.Current.DisableCastleCursor ();
		ButtonTurnOverController.Current.Close ();
        ButtonOptionController.Current.Close();
		PlayerLordInfoCardController.Current.Close ();
		// Closed here too, although entering this state does not open it.
		LordInfoCardController.Current.Close ();
	}

	public override void OnStateCastleSelected (CastleController castleController)
	{
		base.OnStateCastleSelected (castleController);

		if (castleController.castleInfo.OwnedByPlayer ()) {
			// Pushed rather than set, so Standby stays beneath the selected-castle state.
			PushState (ScenePlayFSMState.State.PlayerCastleSelected, new object[]{ castleController });
		} else {
			PushState (ScenePlayFSMState.State.OtherCastleSelected, new object[]{ castleController });
		}
	}

	public override void OnStateButtonTurnOverClicked ()
	{
		base.OnStateButtonTurnOverClicked ();

        // The autosave is written before control passes to the AI phase.
        XSingletonMonoObject<GameSaveDataManager>.Instance.SaveSlot(GameSaveDataManager.Slot.SlotAuto).Save(MapController.Current.gameInfo);

        SetState(ScenePlayFSMState.State.MoveCameraToPlayAI, new object[] { });
    }

	public override void OnStateBackButtonClicked ()
	{
		base.OnStateBackButtonClicked ();
	}
    public override void OnStateButtonOptionClicked()
    {
        base.OnStateButtonOptionClicked();

        XSingletonMonoObject<XSceneManager>.Instance.PushScene("SceneInGameMenu");
    }

	public override void OnStateUpdate ()
	{
		base.OnStateUpdate ();

	}
	#endregion
}
