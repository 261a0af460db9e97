/*
 * Loads and shows AdMob interstitial ads. The ad object is created on the first load, and a new
 * load follows each close, each failed load (15 seconds later) and each resume from pause. An idle
 * timer counts the time since the last load or show. When auto show is on, OnUpdate calls ShowAd
 * once that timer reaches the interval, and ShowAd shows only an ad that has finished loading.
 * Close takes effect on the next update, which destroys the ad object.
 */
using UnityEngine;
using GoogleMobileAds.Api;
using System;

public class XAdmobInterstitial : XSingletonMonoObject<XAdmobInterstitial> {
	string interstitialIdentifier;
	InterstitialAd interstitialAd;
	AdRequest interstitialRequest;
	int version = 1;
	public double idleTime { get; private set; }
	public bool autoShowValid { get; private set; }
	public double autoShowTimeInterval { get; private set; }
	bool closeRequested;
	bool doReload;
	float reloadTimer;

	public bool active { get; private set; }

	public void CallAwake(string interstitialIdentifier) {
		this.interstitialIdentifier = interstitialIdentifier;
		active = true;
		// Auto show starts off; call AutoShow afterwards to turn it on.
		AutoShow(false, 0);
		LoadAd();
	}

	public void AutoShow(bool autoShowValid, double autoShowTimeInterval) {
		idleTime = 0;
		this.autoShowValid = autoShowValid;
		this.autoShowTimeInterval = autoShowTimeInterval;
	}

	protected override void OnAwake() {
		base.OnAwake();
		active = false;
		closeRequested = false;
	}

	protected override void OnStart() {
		base.OnStart();
		if (active) {
			LoadAd();
		}
	}

	protected override void OnUpdate() {
		base.OnUpdate();
		if (closeRequested) {
			closeRequested = false;
			if (interstitialAd != null) {
				interstitialAd.Destroy();
				interstitialAd = null;
			}
			active = false;
		}

		if (!active) {
			return;
		}
		if (doReload) {
			reloadTimer += Time.deltaTime;
			if (reloadTimer >= 15f) {
				doReload = false;
				LoadAd();
			}
		}
		idleTime += Time.deltaTime;
		// Caps the idle time at 1e11 seconds so it cannot grow without bound.
		if (idleTime > 100000000000) {
			idleTime = 100000000000;
		}
		// While no ad is loaded, ShowAd returns without resetting idleTime, so this call repeats
		// every frame until an ad loads.
		if (autoShowValid && idleTime >= autoShowTimeInterval) {
			ShowAd();
		}
	}

	void OnApplicationQuit() {
	}

	void OnApplicationPause(bool pauseStatus) {
		if (pauseStatus == false) {
			LoadAd();
		}
		else {
		}
	}

	void InitializeAd() {
		active = true;
		idleTime = 0;
		interstitialAd = new InterstitialAd(interstitialIdentifier);
		interstitialAd.OnAdLoaded += HandleAdLoaded;
		interstitialAd.OnAdFailedToLoad += HandleAdFailedToLoad;
		interstitialAd.OnAdOpening += HandleAdOpening;
		interstitialAd.OnAdClosed += HandleAdClosed;
		interstitialAd.OnAdLeavingApplication += HandleAdLeavingApplication;

		// One request object is built here and reused for every later LoadAd call.
		interstitialRequest = new AdRequest.Builder().Build();
	}

	private void HandleAdLoaded(object sender, EventArgs args) {
		MonoBehaviour.print("HandleAdLoaded event received.");
		// Auto show timing counts from the moment the ad became ready.
		idleTime = 0;
	}

	private void HandleAdFailedToLoad(object sender, EventArgs args) {
		MonoBehaviour.print("HandleAdLoaded event received.");
		doReload = true;
		reloadTimer = 0f;
		// Shrinks the idle time on failure; for example, 50 seconds becomes 40.
		idleTime = idleTime * 0.8f;
	}

	private void HandleAdOpening(object sender, EventArgs args) {
		MonoBehaviour.print("HandleAdLoaded event received.");
	}

	private void HandleAdClosing(object sender, EventArgs args) {
		MonoBehaviour.print("HandleAdLoaded event received.");
	}

	private void HandleAdClosed(object sender, EventArgs args) {
		MonoBehaviour.print("HandleAdLoaded event received.");
		idleTime = 0;
		// Starts loading the next ad at once so that one is ready for the following show.
		LoadAd();
	}

	private void HandleAdLeavingApplication(object sender, EventArgs args) {
		MonoBehaviour.print("HandleAdLoaded event received.");
	}

	public void LoadAd() {
		Debug.Log("Admob loadAD()");
		if (!active) {
			Debug.Log("active is false ");
			return;
		}

		// The ad object and its handlers are created only on the first load.
		if (interstitialAd != null) {
			Debug.Log("interstitialAd is not null, load ad");
			interstitialAd.LoadAd(interstitialRequest);
		}
		else {
			Debug.Log("InitializeAd");
			InitializeAd();
			Debug.Log("LoadAd : " + interstitialAd);
			interstitialAd.LoadAd(interstitialRequest);
		}
	}

	public void ShowAd() {
		if (!active) {
			return;
		}
		if (interstitialAd.IsLoaded()) {
			interstitialAd.Show();
			idleTime = 0;
		}
	}

	public void Close() {
		closeRequested = true;
		active = false;
	}

}
