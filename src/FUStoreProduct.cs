/*
 * Holds one store product: its id, type and reward value, plus a title, description and price set
 * by the constructor. UpdateWithServerStore then overwrites these with the store's values from a
 * MarketItem.
 */
using UnityEngine;
using Soomla;
using Soomla.Store;

public class FUStoreProduct{
	public enum ProductType{
    	NONCONSUMABLE,
    	CONSUMABLE,
    	SUBSCRIPTION
    }
    public string ProductId;
    public ProductType type;
    public int ProductValue;
    public double Price;
    public string ProductPriceAndCurrency;
    public string ProductTitle;
    public string ProductDescription;
    public string ProductCurrencyCode;
    public long ProductPriceMicros;

    public FUStoreProduct(string productID, string title, string description, double price, int value, ProductType type)
    {
        this.ProductId = productID;
        this.type = type;
        this.Price = price;
        this.ProductTitle = title;
        this.ProductDescription = description;
        this.ProductValue = value;
    }

    /// <summary>
    /// Currency code, price-with-currency text and price in micros are set only here, so they stay
    /// null or zero until this is called.
    /// </summary>
    public void UpdateWithServerStore(MarketItem marketItem)
    {
        Price = marketItem.Price;
        ProductPriceAndCurrency = marketItem.MarketPriceAndCurrency;
        ProductTitle = marketItem.MarketTitle;
        ProductDescription = marketItem.MarketDescription;
        ProductCurrencyCode = marketItem.MarketCurrencyCode;
        ProductPriceMicros = marketItem.MarketPriceMicros;
    }

};
