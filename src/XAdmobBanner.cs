/*
 * Shows an AdMob banner at the bottom of the screen, sized as a fraction of the screen, and
 * retries failed loads after a delay. CallAwake must set the ad unit identifier and the active
 * flag before Start for the banner to show on its own. Close takes effect on the next Update,
 * which destroys the view.
 */
using GoogleMobileAds.Api;
using System;
using UnityEngine;

public class XAdmobBanner : XSingleton<XAdmobBanner> {
	string bannerIdentifier;
	BannerView bannerView;
	bool doReload;
	float reloadTimer;
	bool closeRequested;
	XVector2Int bannerSizePixel;
	public bool loaded { get; private set; }
	public bool active { get; private set; }

	public void CallAwake(string bannerIdentifier) {
		this.bannerIdentifier = bannerIdentifier;
		active = true;
	}

	private void Awake() {
		loaded = false;
		active = false;
		doReload = false;
		closeRequested = false;
		bannerView = null;
	}

	void Start() {
		if (active) {
			ShowAds();
		}
	}

	void Update() {
		if (closeRequested) {
			if (bannerView != null) {
				bannerView.Destroy();
				bannerView = null;
			}
			active = false;
			closeRequested = false;
		}

		if (!active) {
			return;
		}

		if (doReload) {
			reloadTimer += Time.deltaTime;
			// Retries after 15 seconds of frame time since the last failure; the timer advances
			// only while the banner is active.
			if (reloadTimer >= 15f) {
				Request();
				doReload = false;
			}
		}
	}

	public void ShowAds() {
		// Converts screen pixels to density-independent units at 160 dpi per unit, falling back to
		// scale 1 when dpi is unknown; for example, 1080x1920 at 480 dpi gives scale 3, a 972x230
		// pixel banner and an AdSize of 324x76.
		float scaleFactor = Screen.dpi > 0 ? Screen.dpi / 160 : 1f;

		float bannerWidth = Screen.width * 0.9f;
		float bannerHeight = Screen.height * 0.12f;

		float bannerWidthDpi = bannerWidth / scaleFactor;
		float bannerHeightDpi = bannerHeight / scaleFactor;

		AdSize adSize = new AdSize((int)bannerWidthDpi, (int)bannerHeightDpi);
		bannerView = new BannerView(bannerIdentifier, adSize, AdPosition.Bottom);
		bannerView.OnAdFailedToLoad += this.HandleAdLoadFailed;
		bannerView.OnAdLoaded += this.HandleAdLoaded;

		bannerSizePixel = new XVector2Int((int)(bannerWidth), (int)(bannerHeight));

		loaded = false;
		Request();
	}

	void Request() {
		AdRequest request = new AdRequest.Builder().Build();
		bannerView.LoadAd(request);
		Debug.Log("Admob request");
	}

	public void Close() {
		closeRequested = true;
		active = false;
	}

	public void HandleAdLoadFailed(object sender, AdFailedToLoadEventArgs args) {
		Debug.Log("Admob failed : " + args.Message);
		doReload = true;
		reloadTimer = 0f;
	}
	public void HandleAdLoaded(object sender, EventArgs args) {
		loaded = true;
		bannerView.Show();
	}

	public int BannerSizeHeight() {
		// Stays 0 until an ad has loaded, and stays 0 again once the banner is closed.
		if (loaded && active) {
			return bannerSizePixel.height;
		}
		return 0;
	}

	public int BannerSizeHeight(RectTransform rectTransform) {
		if (loaded && active) {
			return (int)(rectTransform.LocalSize(XVector2Helper.Create(0f, BannerSizeHeight())).y);
		}
		return 0;
	}
}
