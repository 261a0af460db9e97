// Stand-in for Google Mobile Ads' InterstitialAd: serves a blank full-screen ad, loaded on the next frame
// and closed as soon as it is shown.
using System;

namespace GoogleMobileAds.Api {
	public class InterstitialAd {
		bool destroyed;
		bool loaded;
		public string AdUnitId { get; private set; }

		public event EventHandler<EventArgs> OnAdLoaded;
		public event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;
		public event EventHandler<EventArgs> OnAdOpening;
		public event EventHandler<EventArgs> OnAdClosed;
		public event EventHandler<EventArgs> OnAdLeavingApplication;

		public InterstitialAd(string adUnitId) {
			AdUnitId = adUnitId;
		}

		public void LoadAd(AdRequest request) {
			UnityEngine.Engine.RunNextFrame(() => {
				if (destroyed) {
					return;
				}
				loaded = true;
				if (OnAdLoaded != null) {
					OnAdLoaded(this, EventArgs.Empty);
				}
			});
		}

		public bool IsLoaded() {
			return loaded;
		}

		public void Show() {
			loaded = false;
			if (OnAdOpening != null) {
				OnAdOpening(this, EventArgs.Empty);
			}
			if (OnAdClosed != null) {
				OnAdClosed(this, EventArgs.Empty);
			}
		}

		public void Destroy() {
			destroyed = true;
			loaded = false;
		}
	}
}
