// Stand-in for Soomla's PurchaseWithMarket: an item bought with real money through the market.
namespace Soomla.Store {
	public class PurchaseWithMarket {
		public MarketItem MarketItem { get; private set; }

		public PurchaseWithMarket(string productId, double price) {
			MarketItem = new MarketItem(productId, price);
		}
	}
}
