/*
 * Before the AI turn, restores the camera to its initial data with player input off and locked;
 * when the camera animation ends, it initializes the NationAI state and switches to it.
 */
using UnityEngine;

public class ScenePlayStateMoveCameraToPlayAI : ScenePlayFSMState {	

	public ScenePlayStateMoveCameraToPlayAI() {

	}

	public override void OnStateEnter(params object[] args) {
		base.OnStateEnter(args);

		MapCamera.Current.RestoreCameraWithInitialData();
		MapCamera.Current.ProcessPlayerInput(false);
		MapCamera.Current.ProcessPlayerInputLock();

	}

	public override void OnStateExit() {

	}

	public override void OnStateCameraAnimationFinished() {
		base.OnStateCameraAnimationFinished();

		this.GetFSMStateProcessor(State.NationAI).OnStateInitialize();
		this.SetState(State.NationAI);

	}

}
