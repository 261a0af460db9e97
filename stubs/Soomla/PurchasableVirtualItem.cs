// Stand-in for Soomla's PurchasableVirtualItem: an item of the store and how it is bought.
namespace Soomla.Store {
	public abstract class PurchasableVirtualItem {
		public string ItemId { get; private set; }
		public PurchaseWithMarket PurchaseType { get; private set; }

		protected PurchasableVirtualItem(string itemId, PurchaseWithMarket purchaseType) {
			ItemId = itemId;
			PurchaseType = purchaseType;
		}
	}
}
