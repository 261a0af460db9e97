// Stand-in for Soomla's StoreInventory: balances start at 0 and purchases are always cancelled (unpaid).
using System.Collections.Generic;

namespace Soomla.Store {
	public static class StoreInventory {
		static readonly Dictionary<string, int> balances = new Dictionary<string, int>();

		public static void BuyItem(string itemId) {
			StoreEvents.OnMarketPurchaseCancelled(StoreInfo.GetItemByItemId(itemId));
		}

		public static int GetItemBalance(string itemId) {
			int balance;
			return balances.TryGetValue(itemId, out balance) ? balance : 0;
		}

		public static void TakeItem(string itemId, int amount) {
			balances[itemId] = System.Math.Max(0, GetItemBalance(itemId) - amount);
		}

		// For tests only: the one way an item gets a balance.
		public static void GiveItem(string itemId, int amount) {
			balances[itemId] = GetItemBalance(itemId) + amount;
		}
	}
}
