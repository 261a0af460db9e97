// Stand-in for Soomla's StoreEvents: the store's answers, as static delegates the game adds handlers to.
using System;
using System.Collections.Generic;

namespace Soomla.Store {
	public static class StoreEvents {
		public static Action OnSoomlaStoreInitialized = delegate { };
		public static Action<PurchasableVirtualItem, string, Dictionary<string, string>> OnMarketPurchase = delegate { };
		public static Action<PurchasableVirtualItem> OnMarketPurchaseCancelled = delegate { };
		public static Action<int> OnUnexpectedStoreError = delegate { };
		public static Action<bool> OnRestoreTransactionsFinished = delegate { };
		public static Action OnBillingNotSupported = delegate { };
		public static Action OnIabServiceStarted = delegate { };
		public static Action OnIabServiceStopped = delegate { };
	}
}
