/*
 * After the AI turn, restores the camera from its backup data; when that animation ends, it
 * unlocks and re-enables player input and switches to Standby.
 */
using UnityEngine;

public class ScenePlayStateMoveCameraToPlayPlayer : ScenePlayFSMState {	

	public ScenePlayStateMoveCameraToPlayPlayer() {

	}

	public override void OnStateEnter(params object[] args) {
		base.OnStateEnter(args);

		MapCamera.Current.RestoreCameraWithBackupData();

	}

	public override void OnStateExit() {

	}

	public override void OnStateCameraAnimationFinished() {
		base.OnStateCameraAnimationFinished();

		MapCamera.Current.ProcessPlayerInputUnLock();
		MapCamera.Current.ProcessPlayerInput(true);

		this.SetState(State.Standby);

		// The interstitial ad is shown only when it is active and its idle time is at least 240.
		Debug.Log("Admob active : " + XSingletonMonoObject<XAdmobInterstitial>.Instance.active);
		if(XSingletonMonoObject<XAdmobInterstitial>.Instance.active)
		{
			Debug.Log("Admob idleTime : " + XSingletonMonoObject<XAdmobInterstitial>.Instance.idleTime);
			if(XSingletonMonoObject<XAdmobInterstitial>.Instance.idleTime >= 240)
			{
				XSingletonMonoObject<XAdmobInterstitial>.Instance.ShowAd();
			}
		}
	}

}
