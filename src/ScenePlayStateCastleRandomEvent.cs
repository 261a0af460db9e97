/*
 * Shows a random castle event in two phases: a popup with a good or bad sound, then about three
 * seconds of icon blinking on the event's castles, and then it returns to the previous state.
 * OnStateEnter stores the event and opens the popup. Touching the popup or letting it auto-close
 * moves to the blink phase, which OnStateUpdate drives from accumulated frame time. OnSubStateExit
 * tears down whatever the current phase opened, so each phase change calls it before
 * OnSubStateEnter.
 */
using UnityEngine;

public class ScenePlayStateCastleRandomEvent : ScenePlayFSMState {	

	private CastleController castleProcessing;
	private CastleEventGenerator.CastleEvent castleRandomEvent;

	private SubState subState;
	private enum SubState {
		None,
		ShowPopup,
		ShowCastleIconAnimation,
	}

	/// <summary>
	/// Seconds spent in the blink phase, summed from Time.deltaTime; reset to zero each time that
	/// phase is entered.
	/// </summary>
	private float runTime = 0.0f;


	public ScenePlayStateCastleRandomEvent() {

	}

	public override void OnStateEnter(params object[] args) {
		base.OnStateEnter(args);
		if (args.Length != 1 || !(args[0] is CastleEventGenerator.CastleEvent)) {
			Debug.LogError("ScenePlayStateCastleRandomEvent : EnterState need 1 parameter as CastleEventGenerator.CastleEvent ");
			return;
		} 

		this.castleRandomEvent = (CastleEventGenerator.CastleEvent)args[0];

		// Setting None first leaves no phase to tear down, since OnSubStateEnter is called here
		// without a preceding exit.
		this.subState = SubState.None;
		this.OnSubStateEnter(SubState.ShowPopup);

	}

	public override void OnStateUpdate() {
		base.OnStateUpdate();

		if (this.subState == SubState.ShowCastleIconAnimation) {
			bool showIconEvent = false, showIconNormal = false;

			runTime += Time.deltaTime;
			// After more than 3 seconds the exit resets the icons and the state returns; until
			// then the icon flips every half second.
			if (runTime > 3.0f) {
				this.OnSubStateExit();
				this.ReturnToPreviousState();

			} else {
				// Example: a runTime of 1.3 leaves 0.3, so the event icon shows; 1.7 leaves 0.7,
				// so the normal icon shows.
				if (runTime % 1.0f < 0.5f) {
					showIconEvent = true; 
					showIconNormal = false;
				} else {
					showIconEvent = false; 
					showIconNormal = true;
				}

				foreach (CastleInfo cInfo in this.castleRandomEvent.castleList) {
					cInfo.GetEventListenerAs<CastleController>().UpdateIconEvent(showIconEvent, showIconNormal);
				}
			}	
		}

	}


	public override void OnStateEventPopupControllerAutoClosed(EventPopupController controller) {
		base.OnStateEventPopupControllerAutoClosed(controller);

		this.OnSubStateExit();
		this.OnSubStateEnter(SubState.ShowCastleIconAnimation);
	}

	public override void OnStateEventPopupControllerTouched(EventPopupController controller) {
		base.OnStateEventPopupControllerTouched(controller);

		this.OnSubStateExit();
		this.OnSubStateEnter(SubState.ShowCastleIconAnimation);
	}


	private void OnSubStateEnter(SubState newState) {
		this.subState = newState;

		switch (newState) {
			case SubState.ShowPopup: {
				// Both the auto-close and touch callbacks of this popup lead into the blink phase.
				EventPopupController.Current.Open(this.castleRandomEvent, true, 10.0f);

				if (CastleEventGenerator.GetType(castleRandomEvent.eventIdentifier) == CastleEventGenerator.Type.Bad) {
					AudioClipManager.Current.Play(AudioClipManager.AudioClipIdentifier.EventBad);
				}
				else {
					AudioClipManager.Current.Play(AudioClipManager.AudioClipIdentifier.EventGood);
				}
				
				break;
			}

			case SubState.ShowCastleIconAnimation: {
				this.runTime = 0.0f;
				break;
			}
		}
	}

	private void OnSubStateExit() {
		switch (subState) {
			case SubState.None: {
				break;
			}

			case SubState.ShowPopup: {
				EventPopupController.Current.Close();
				break;
			}

			case SubState.ShowCastleIconAnimation: {
				// Calls the no-argument UpdateIconEvent on each castle of the event once the blink
				// is over.
				foreach (CastleInfo cInfo in this.castleRandomEvent.castleList) {
					cInfo.GetEventListenerAs<CastleController>().UpdateIconEvent();
				}
				
				break;
			}
		}
	}
	

}
