// Stand-in for SOOMLA Store's SoomlaStore (Soomla.Store) and the market behind it (Google Play
// billing). Initialize takes the game's assets and raises OnSoomlaStoreInitialized at once. The
// market is never paid: every market purchase is answered cancelled at the next frame, and a restore
// finds nothing bought. Only a test's own call completes a purchase (CompletePurchaseForTest); the
// game never calls it.
using System;
using System.Collections.Generic;
using System.Globalization;
using StandIns;

namespace Soomla.Store
{
	public static class SoomlaStore
	{
		static readonly Dictionary<string, VirtualItem> items = new Dictionary<string, VirtualItem>();
		static readonly List<string> pendingPurchases = new List<string>();

		public static void Initialize(IStoreAssets storeAssets)
		{
			items.Clear();
			pendingPurchases.Clear();
			VirtualCurrency[] currencies = storeAssets.GetCurrencies();
			VirtualGood[] goods = storeAssets.GetGoods();
			VirtualCurrencyPack[] packs = storeAssets.GetCurrencyPacks();
			foreach (VirtualItem item in currencies) items[item.ItemId] = item;
			foreach (VirtualItem item in goods) items[item.ItemId] = item;
			foreach (VirtualItem item in packs) items[item.ItemId] = item;
			Console.WriteLine("[SoomlaStore] initialised, assets version " + storeAssets.GetVersion() + ": " + currencies.Length + " currencies, "
				+ goods.Length + " goods, " + packs.Length + " currency packs");
			StoreEvents.SoomlaStoreInitialized();
		}

		public static void StartIabServiceInBg()
		{
			Console.WriteLine("[SoomlaStore] billing service started");
		}

		/// <summary>Restores the market's purchases: there are none. OnRestoreTransactionsFinished(true) at the next frame.</summary>
		public static void RefreshInventory()
		{
			Console.WriteLine("[SoomlaStore] restoring purchases: the market has none");
			ServiceCallbacks.Post(() => StoreEvents.RestoreTransactionsFinished(true));
		}

		/// <summary>The market reports each market product with the details of the game's own catalogue
		/// (title, description, price in US dollars), through OnMarketItemsRefreshFinished at the next frame.</summary>
		public static void RefreshMarketItemsDetails()
		{
			List<MarketItem> marketItems = new List<MarketItem>();
			foreach (VirtualItem item in items.Values)
			{
				PurchasableVirtualItem purchasable = item as PurchasableVirtualItem;
				PurchaseWithMarket market = purchasable == null ? null : purchasable.PurchaseType as PurchaseWithMarket;
				if (market == null) continue;
				MarketItem marketItem = market.MarketItem;
				marketItem.MarketTitle = item.Name;
				marketItem.MarketDescription = item.Description;
				marketItem.MarketCurrencyCode = "USD";
				marketItem.MarketPriceAndCurrency = "$" + marketItem.Price.ToString("0.00", CultureInfo.InvariantCulture);
				marketItem.MarketPriceMicros = (long)Math.Round(marketItem.Price * 1000000);
				marketItems.Add(marketItem);
			}
			Console.WriteLine("[SoomlaStore] market details of " + marketItems.Count + " products");
			ServiceCallbacks.Post(() => StoreEvents.MarketItemsRefreshFinished(marketItems));
		}

		/// <summary>Test hook (the game never calls it): the market answers the purchase of itemId paid.
		/// A pending purchase of it is no longer cancelled. The item is given (a currency pack adds its
		/// amount of currency, a lifetime good is owned) and OnMarketPurchase is raised now.</summary>
		public static void CompletePurchaseForTest(string itemId, string payload = "")
		{
			PurchasableVirtualItem item = GetItem(itemId) as PurchasableVirtualItem;
			if (item == null) throw new ArgumentException("SOOMLA stand-in: '" + itemId + "' cannot be purchased");
			pendingPurchases.Remove(itemId);
			StoreInventory.Give(item);
			Console.WriteLine("[SoomlaStore] market purchase of " + itemId + " paid (test)");
			StoreEvents.MarketPurchase(item, payload, new Dictionary<string, string>());
		}

		internal static VirtualItem GetItem(string itemId)
		{
			VirtualItem item;
			if (itemId == null || !items.TryGetValue(itemId, out item))
				throw new ArgumentException("SOOMLA stand-in: no virtual item with id '" + itemId + "'");
			return item;
		}

		internal static void StartMarketPurchase(PurchasableVirtualItem item)
		{
			string productId = ((PurchaseWithMarket)item.PurchaseType).MarketItem.ProductId;
			Console.WriteLine("[SoomlaStore] market purchase of " + productId + " started");
			pendingPurchases.Add(item.ItemId);
			ServiceCallbacks.Post(() =>
			{
				if (!pendingPurchases.Remove(item.ItemId)) return;
				Console.WriteLine("[SoomlaStore] market purchase of " + productId + " unpaid: cancelled");
				StoreEvents.MarketPurchaseCancelled(item);
			});
		}
	}
}
