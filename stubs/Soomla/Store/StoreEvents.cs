// Stand-in for SOOMLA Store's StoreEvents (Soomla.Store): the store's events the game listens to.
// SoomlaStore and StoreInventory raise them.
using System;
using System.Collections.Generic;

namespace Soomla.Store
{
	public static class StoreEvents
	{
		public static event Action OnSoomlaStoreInitialized;
		public static event Action<List<MarketItem>> OnMarketItemsRefreshFinished;
		/// <summary>
		/// OnMarketItemsRefreshFailed and OnUnexpectedStoreError have no raiser in this stub, so
		/// they never fire. SOOMLA Store raises them when a market refresh fails or the store hits
		/// an error.
		/// </summary>
		public static event Action<string> OnMarketItemsRefreshFailed;
		public static event Action<PurchasableVirtualItem, string, Dictionary<string, string>> OnMarketPurchase;
		public static event Action<PurchasableVirtualItem> OnMarketPurchaseCancelled;
		public static event Action<bool> OnRestoreTransactionsFinished;
		public static event Action<int> OnUnexpectedStoreError;

		internal static void SoomlaStoreInitialized()
		{
			if (OnSoomlaStoreInitialized != null) OnSoomlaStoreInitialized();
		}

		internal static void MarketItemsRefreshFinished(List<MarketItem> items)
		{
			if (OnMarketItemsRefreshFinished != null) OnMarketItemsRefreshFinished(items);
		}

		internal static void MarketPurchase(PurchasableVirtualItem item, string payload, Dictionary<string, string> extra)
		{
			if (OnMarketPurchase != null) OnMarketPurchase(item, payload, extra);
		}

		internal static void MarketPurchaseCancelled(PurchasableVirtualItem item)
		{
			if (OnMarketPurchaseCancelled != null) OnMarketPurchaseCancelled(item);
		}

		internal static void RestoreTransactionsFinished(bool success)
		{
			if (OnRestoreTransactionsFinished != null) OnRestoreTransactionsFinished(success);
		}
	}
}
