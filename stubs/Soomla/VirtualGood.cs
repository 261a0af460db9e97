// Stand-in for Soomla's VirtualGood: a good the game sells.
namespace Soomla.Store {
	public class VirtualGood : PurchasableVirtualItem {
		public VirtualGood(string itemId, PurchaseWithMarket purchaseType) : base(itemId, purchaseType) {
		}
	}
}
