// Stand-in for Soomla's MarketItem: a product of the phone's market with its price.
using System.Globalization;

namespace Soomla.Store {
	public class MarketItem {
		public string ProductId { get; private set; }
		public string MarketPriceAndCurrency { get; private set; }

		public MarketItem(string productId, double price) {
			ProductId = productId;
			// Always dollars here; Soomla's string comes from the market.
			MarketPriceAndCurrency = "$" + price.ToString("0.00", CultureInfo.InvariantCulture);
		}
	}
}
