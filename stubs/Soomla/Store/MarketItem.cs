// Stand-in for SOOMLA Store's MarketItem (Soomla.Store): a product of the platform's market, with
// the details the market reports for it (localized price, title, description, currency).
namespace Soomla.Store
{
	public class MarketItem
	{
		public string ProductId;
		public double Price;

		// Filled when the market reports the product's details (SoomlaStore.RefreshMarketItemsDetails).
		public string MarketPriceAndCurrency;
		public string MarketTitle;
		public string MarketDescription;
		public string MarketCurrencyCode;
		public long MarketPriceMicros;

		public MarketItem(string productId, double price)
		{
			ProductId = productId;
			Price = price;
		}
	}
}
