// Stand-in for Google Mobile Ads' AdSize: a banner's size in density-independent pixels.
namespace GoogleMobileAds.Api {
	public class AdSize {
		public int Width { get; private set; }
		public int Height { get; private set; }

		public AdSize(int width, int height) {
			Width = width;
			Height = height;
		}
	}
}
