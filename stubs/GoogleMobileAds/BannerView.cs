// Stand-in for Google Mobile Ads' BannerView: serves a blank banner, loaded on the next frame.
using System;

namespace GoogleMobileAds.Api {
	public class BannerView {
		bool destroyed;
		public string AdUnitId { get; private set; }
		public AdSize Size { get; private set; }
		public AdPosition Position { get; private set; }
		public bool Visible { get; private set; }

		public event EventHandler<EventArgs> OnAdLoaded;
		public event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;

		public BannerView(string adUnitId, AdSize adSize, AdPosition position) {
			AdUnitId = adUnitId;
			Size = adSize;
			Position = position;
		}

		/// <summary>
		/// Never fails, unlike the real SDK: OnAdLoaded fires on the next frame unless the banner
		/// was destroyed.
		/// </summary>
		public void LoadAd(AdRequest request) {
			UnityEngine.Engine.RunNextFrame(() => {
				if (!destroyed && OnAdLoaded != null) {
					OnAdLoaded(this, EventArgs.Empty);
				}
			});
		}

		public void Show() {
			Visible = !destroyed;
		}

		public void Destroy() {
			destroyed = true;
			Visible = false;
		}
	}
}
