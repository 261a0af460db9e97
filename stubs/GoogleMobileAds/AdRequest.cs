// Stand-in for Google Mobile Ads' AdRequest and its Builder: a request for an ad.
namespace GoogleMobileAds.Api {
	public class AdRequest {
		public class Builder {
			public AdRequest Build() {
				return new AdRequest();
			}
		}
	}
}
