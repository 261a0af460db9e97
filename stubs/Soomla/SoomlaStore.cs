// Stand-in for Soomla's SoomlaStore: a market that is always reachable and never takes money.
namespace Soomla.Store {
	public static class SoomlaStore {
		public static void Initialize(IStoreAssets storeAssets) {
			StoreInfo.assets = storeAssets;
			StoreEvents.OnSoomlaStoreInitialized();
		}

		public static void StartIabServiceInBg() {
			StoreEvents.OnIabServiceStarted();
		}

		public static void StopIabServiceInBg() {
			StoreEvents.OnIabServiceStopped();
		}

		public static void RestoreTransactions() {
			StoreEvents.OnRestoreTransactionsFinished(true);
		}
	}
}
