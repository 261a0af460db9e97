// Stand-in for Soomla's StoreInfo: serves the items of the assets given to SoomlaStore.Initialize.
using System;

namespace Soomla.Store {
	public static class StoreInfo {
		internal static IStoreAssets assets;

		public static PurchasableVirtualItem GetPurchasableItemWithProductId(string productId) {
			return Array.Find(assets.GetGoods(), good => good.PurchaseType.MarketItem.ProductId == productId);
		}

		internal static PurchasableVirtualItem GetItemByItemId(string itemId) {
			VirtualGood good = Array.Find(assets.GetGoods(), g => g.ItemId == itemId);
			if (good == null) {
				throw new ArgumentException("Couldn't find virtual item with itemId: " + itemId);
			}
			return good;
		}
	}
}
