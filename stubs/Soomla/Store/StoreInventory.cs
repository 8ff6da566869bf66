// Stand-in for SOOMLA Store's StoreInventory (Soomla.Store): buying items and their balances.
// Every balance is 0: nothing is ever paid for. Only a test's own call sets a balance
// (SetBalanceForTest) or completes a purchase (SoomlaStore.CompletePurchaseForTest).
using System;
using System.Collections.Generic;

namespace Soomla.Store
{
	public static class StoreInventory
	{
		static readonly Dictionary<string, int> balances = new Dictionary<string, int>();

		public static int GetItemBalance(string itemId)
		{
			SoomlaStore.GetItem(itemId);
			return Balance(itemId);
		}

		/// <summary>Starts the market purchase; the market answers it cancelled at the next frame
		/// (StoreEvents.OnMarketPurchaseCancelled).</summary>
		public static void BuyItem(string itemId)
		{
			PurchasableVirtualItem item = SoomlaStore.GetItem(itemId) as PurchasableVirtualItem;
			if (item == null) throw new ArgumentException("SOOMLA stand-in: '" + itemId + "' cannot be purchased");
			SoomlaStore.StartMarketPurchase(item);
		}

		/// <summary>Test hook (the game never calls it): sets the balance of a currency or good.</summary>
		public static void SetBalanceForTest(string itemId, int balance)
		{
			SoomlaStore.GetItem(itemId);
			balances[itemId] = balance;
		}

		internal static void Give(PurchasableVirtualItem item)
		{
			VirtualCurrencyPack pack = item as VirtualCurrencyPack;
			if (pack != null)
				balances[pack.CurrencyItemId] = Balance(pack.CurrencyItemId) + pack.CurrencyAmount;
			else if (item is LifetimeVG)
				balances[item.ItemId] = 1;
			else
				balances[item.ItemId] = Balance(item.ItemId) + 1;
		}

		static int Balance(string itemId)
		{
			int balance;
			return balances.TryGetValue(itemId, out balance) ? balance : 0;
		}
	}
}
