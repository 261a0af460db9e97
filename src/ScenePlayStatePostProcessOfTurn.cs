/*
 * Finishes a turn over three updates: map post-processing, then map pre-processing, then a switch
 * to MoveCameraToPlayPlayer. OnStateInitialize must run before entry to reset the step, as
 * NationAI does.
 */
using UnityEngine;

public class ScenePlayStatePostProcessOfTurn : ScenePlayFSMState {
	
	private Step step;
	private enum Step {
		PostProcessOfTurn,
		PreProcessOfTurn,
		PreparePlayerTurn,
	}


	public ScenePlayStatePostProcessOfTurn() {

	}

	public override void OnStateInitialize() {
		base.OnStateInitialize();

		this.step = Step.PostProcessOfTurn;
	}

	public override void OnStateEnter(params object[] args) {
		base.OnStateEnter(args);

	}

	public override void OnStateExit() {
		base.OnStateExit();

	} 

	public override void OnStateUpdate() {
		base.OnStateUpdate();

		// Do this in separate time lines to increase performance.

		switch (this.step) {
			case Step.PostProcessOfTurn: {
				// The increment relies on the enum order, moving from PostProcessOfTurn to
				// PreProcessOfTurn and then to PreparePlayerTurn.
				this.step++;
				MapController.Current.PostProcessOfTurn();

				break;
			}
			case Step.PreProcessOfTurn: {
				this.step++;
				MapController.Current.PreProcessOfTurn();

				break;
			}
			case Step.PreparePlayerTurn: {
				this.SetState(State.MoveCameraToPlayPlayer);

				break;
			}
		}
	
	}

}
