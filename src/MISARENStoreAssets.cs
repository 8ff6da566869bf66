/*
 * Gives Soomla the store's item definitions, built from the two product lists passed in by
 * FUStoreManager. These are one diamond virtual currency, each non-consumable as a lifetime good
 * bought through the market, and each consumable as a currency pack that grants its ProductValue
 * of that currency. No categories are defined.
 */
using UnityEngine;
using Soomla.Store;
using System.Collections.Generic;




public class MISARENStoreAssets : IStoreAssets {
	public List<FUStoreProduct> consumableProducts;
	public List<FUStoreProduct> nonconsumableProducts;
    
    public MISARENStoreAssets(List<FUStoreProduct> consumableProducts, List<FUStoreProduct> nonconsumableProducts) {
        this.consumableProducts = consumableProducts;
        this.nonconsumableProducts = nonconsumableProducts;
    }
    
    /** IStoreAssets **/
    public int GetVersion() {
        return 3008;
    }
    
    public VirtualCurrency[] GetCurrencies() {
        return new [] {
			new VirtualCurrency("Diamond", string.Empty, "currnecy_diamond")
		};
    }
    
    public VirtualGood[] GetGoods() {
        VirtualGood[] vGoods;
        // A null or empty list gives an empty array, not null.
        if (nonconsumableProducts != null && nonconsumableProducts.Count > 0) {
            vGoods = new VirtualGood[nonconsumableProducts.Count];
            for (int i = 0; i < nonconsumableProducts.Count; i++) {
                FUStoreProduct product = nonconsumableProducts[i];
                // The product id is used as both the Soomla item id and the market product id,
                // which lets FUStoreManager look up purchases by pvi.ItemId.
                VirtualGood newVGood = new LifetimeVG (product.ProductTitle, product.ProductDescription, product.ProductId, new PurchaseWithMarket(product.ProductId, product.Price));
                vGoods[i] = newVGood;
            }
        } else {
            vGoods = new VirtualGood[0];
        }
        return vGoods;
    }
    
    public VirtualCurrencyPack[] GetCurrencyPacks() {
        VirtualCurrencyPack[] vGoods;
        if (consumableProducts != null && consumableProducts.Count > 0) {
            vGoods = new VirtualCurrencyPack[consumableProducts.Count];
            for (int i = 0; i < consumableProducts.Count; i++) {
                FUStoreProduct product = consumableProducts[i];
                // The currency item id here must match the one declared in GetCurrencies so that
                // the pack credits that currency.
                VirtualCurrencyPack vCurreccyPack = new VirtualCurrencyPack(product.ProductTitle, product.ProductDescription, product.ProductId,
                    product.ProductValue, "currnecy_diamond", new PurchaseWithMarket(product.ProductId, product.Price));
                vGoods[i] = vCurreccyPack;
            }
        } else {
            vGoods = new VirtualCurrencyPack[0];
        }
        return vGoods;
    }
    
    public int GetValueByProductID(string productID) {
        // Searches consumables only; an unknown id gives 0.
        foreach (FUStoreProduct product in consumableProducts) {
            if (product.ProductId == productID) {
                return product.ProductValue;
            }
        }
        return 0;
    }
    
    public VirtualCategory[] GetCategories() {
        // We don't define any.
        return new VirtualCategory[0];
    }
}
