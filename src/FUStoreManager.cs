/*
 * Loads an in-app purchase product table from a CSV text resource, splits it into consumable and
 * non-consumable FUStoreProduct lists, gives those lists to the Soomla store as
 * MISARENStoreAssets, and passes Soomla store events on to its own C# events. The constructor runs
 * once, on first access to Instance, and does all setup in a fixed order: parse the table, build
 * allProducts, subscribe to initialization, initialize the store, subscribe to market events, then
 * read entitlements. After initialization the IAB service is started. Market refreshes merge
 * server data into the matching products and fill fetchedProducts. Purchases and restores
 * recompute entitledProducts from inventory balances before raising their events.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using Soomla.Store;
using UnityEngine.UI;

public class FUStoreManager {
    //singleton
    private static FUStoreManager _instance = null;
    
    public static FUStoreManager Instance {
        get
        {
            // Created on first access, so that first read runs the whole constructor, including
            // CSV parsing and store initialization.
            if (_instance == null) {
                _instance = new FUStoreManager();
            }
            return _instance;
        }
    }
    //---------------------------------------

	public List<FUStoreProduct> consumableProducts = new List<FUStoreProduct>(); // list of base product for consumable items, picked up from MISAREN
	public List<FUStoreProduct> nonconsumableProducts = new List<FUStoreProduct>(); // list of base product for non-consumable items, picked up from MISAREN
	public List<FUStoreProduct> allProducts = new List<FUStoreProduct>(); // list of all base product we have
                                                                            
	/// <summary>
	/// Keyed by product id. A product is added only if it is in allProducts and also came back in a
	/// successful market refresh; a later refresh overwrites the same key.
	/// </summary>
	public Dictionary<string, FUStoreProduct> fetchedProducts = new Dictionary<string, FUStoreProduct>(); // list of all fetched product from the market

	/// <summary>
	/// Keyed by non-consumable product id; true when the inventory balance was nonzero at the last
	/// UpdateEntitledProducts call.
	/// </summary>
	public Dictionary<string, bool> entitledProducts = new Dictionary<string, bool>();  // list of all owned product
    
    // this event is called when the system has finished fetching all the product info. 
    public event System.Action<bool, string> OnProductInfoRefreshed;

    // this event is called when a purchase is finished, and provides the corresponding FUStoreProduct
    public event System.Action<FUStoreProduct> OnPurchaseFinished;
  
	// this event is called when a purchase is cancelled
    public event System.Action<FUStoreProduct> OnPurchaseCancelled;
  
	// this event is called when a restore purchase is finished
    public event System.Action<bool> OnRestorePurchaseFinished;
  
    // this event is called when an unexpected error occurred 
    public event System.Action<int> OnUnexpectedErrorOccurred;    


	//construction 
	public FUStoreManager(){

        // Each array element is one CSV data row, mapped from header column name to cell text.
        Dictionary<string, string>[] result = ReadCSVFile("IAP");
		consumableProducts = GetProductFromCSVDataByType(result,FUStoreProduct.ProductType.CONSUMABLE);
		nonconsumableProducts = GetProductFromCSVDataByType(result,FUStoreProduct.ProductType.NONCONSUMABLE);
		// The store sample's own non-consumable (UICreator), which the game's table does not sell.
		nonconsumableProducts.Add(new FUStoreProduct("soomlastoretest_nc_at1_item1", "Test item", "The store sample's unlock", 0.99, 0, FUStoreProduct.ProductType.NONCONSUMABLE));
		// Built after the test item is added, so lookups by id also find it. Consumables come
		// first, so FindProductByID returns the consumable if an id appears in both lists.
		allProducts = new List<FUStoreProduct>(consumableProducts.Count + nonconsumableProducts.Count);
		allProducts.AddRange(consumableProducts);
		allProducts.AddRange(nonconsumableProducts);
		
		// Subscribed before Initialize so the handler is already attached while initialization
		// runs.
		StoreEvents.OnSoomlaStoreInitialized += OnSoomlaStoreInitialized;
		
		//Initialize SOOMLA/IAB Store !! 
		SoomlaStore.Initialize(new MISARENStoreAssets(consumableProducts,nonconsumableProducts));
		
		//Events
		StoreEvents.OnMarketItemsRefreshFinished += OnMarketItemsRefreshFinished;
		StoreEvents.OnMarketItemsRefreshFailed += OnMarketItemsRefreshFailed;
		StoreEvents.OnMarketPurchase += OnMarketPurchase;
		StoreEvents.OnMarketPurchaseCancelled += OnMarketPurchaseCancelled;
		StoreEvents.OnRestoreTransactionsFinished += OnRestoreTransactionsFinished;
		StoreEvents.OnUnexpectedStoreError += OnUnexpectedStoreError;

		// Runs last because it reads balances from StoreInventory after the store is initialized;
		// any exception there is only logged.
		UpdateEntitledProducts();
	}
	
	/**
	 * This method parses CSV data to extract products in particular category.
	 */
	public List<FUStoreProduct> GetProductFromCSVDataByType(Dictionary<string, string>[] csvData, FUStoreProduct.ProductType type) {
		List<FUStoreProduct> products = new List<FUStoreProduct>();
        
        for (int i = 0; i < csvData.Length; i++) {
			Dictionary<string, string> data = csvData[i];
			
			// Rows without a price are skipped, so they end up in neither list.
			if (string.IsNullOrEmpty(data["IAP_DOLLARS"])) {
				continue;
			}
			
			// Only a BONUS_TYPE of exactly BONUS_PREMIUM marks a non-consumable; any other value,
			// including empty, gives a consumable.
			FUStoreProduct.ProductType productType = (data["BONUS_TYPE"] == "BONUS_PREMIUM" ? FUStoreProduct.ProductType.NONCONSUMABLE : FUStoreProduct.ProductType.CONSUMABLE);

			if (productType == type) {
				// An empty BONUS_VALUE counts as 0. A non-numeric value makes Convert.ToInt32
				// throw, and nothing here catches it.
				int productValue = (data["BONUS_VALUE"].Length == 0) ? 0 : Convert.ToInt32(data["BONUS_VALUE"]);
				string productID = data["TEST_PRODUCT_ID"];

				// The product id comes from the PRODUCT_ID_ANDROID column.
				productID = data["PRODUCT_ID_ANDROID"];
				FUStoreProduct product = new FUStoreProduct(productID, data["ITEM"], data["DESCRIPTION"], Convert.ToDouble(data["IAP_DOLLARS"]), productValue, productType);
				products.Add(product);
			}
		}
		return products;
	}
    
	
    /// <summary>
    /// Linear search of allProducts that returns the first match, or null when no product has the
    /// id.
    /// </summary>
    private FUStoreProduct FindProductByID(string productID) {
        FUStoreProduct product = null;
        foreach (FUStoreProduct storeProduct in allProducts) {
            if (storeProduct.ProductId == productID) {
                product = storeProduct;
                break;
            }
        }
        return product;
    }
    
    private void OnSoomlaStoreInitialized() {
		Debug.Log("OnSoomlaStoreInitialized");
        // The IAB service is started only after Soomla reports that initialization is done.
        SoomlaStore.StartIabServiceInBg();
    }
    
    private void OnMarketItemsRefreshFinished(List<MarketItem> items) 
	{
		Debug.Log("OnMarketItemsRefreshFinished");
        // Each market item is matched to at most one product by id, and items with no matching
        // product are ignored. The success event fires even when the list is null or empty.
        if (items != null && items.Count > 0) {
            foreach (MarketItem item in items) {
                foreach (FUStoreProduct product in allProducts) {
                    if (product.ProductId == item.ProductId) {
                        product.UpdateWithServerStore(item);
                        fetchedProducts[product.ProductId] = product;
                        break;
                    }
                }
            }
        }
        if (OnProductInfoRefreshed != null) {
            OnProductInfoRefreshed(true, null);
        }
    }
    
    private void OnMarketItemsRefreshFailed(string error) 
	{
		Debug.Log("OnMarketItemsRefreshFailed");
        // consumableProducts and nonconsumableProducts will be set as null to avoid invalid data
        consumableProducts = null;
        nonconsumableProducts = null;
        if (OnProductInfoRefreshed != null) {
            OnProductInfoRefreshed(false, error);
        }
    }
    
    private void UpdateEntitledProducts() {
        try {
            // Only non-consumables are tracked, and any balance other than 0 counts as owned. If
            // the list is null or a lookup throws, the exception is logged and entries already
            // written stay as they are.
            foreach (FUStoreProduct product in nonconsumableProducts) {
                int balance = StoreInventory.GetItemBalance(product.ProductId);
                entitledProducts[product.ProductId] = (balance != 0);
            }
        } catch (System.Exception e) {
            Debug.Log("UpdateEntitledProducts error " + e.Message);
        }
    }
    
    private void OnMarketPurchase(PurchasableVirtualItem pvi, string payload, Dictionary<string, string> extra) {
        // Entitlements are refreshed before listeners run so they see the new ownership. The
        // product passed to listeners is null if the id is not in allProducts.
        UpdateEntitledProducts();
        if (OnPurchaseFinished != null) {
            OnPurchaseFinished(FindProductByID(pvi.ItemId));
        }
    }
    
    private void OnMarketPurchaseCancelled(PurchasableVirtualItem pvi) {
        if (OnPurchaseCancelled != null) {
            OnPurchaseCancelled(FindProductByID(pvi.ItemId));
        }
    }
    
    private void OnRestoreTransactionsFinished(bool success) {
        // Recomputed whether or not the restore succeeded.
        UpdateEntitledProducts();
        if (OnRestorePurchaseFinished != null) {
            OnRestorePurchaseFinished(success);
        }
    }
    
    private void OnUnexpectedStoreError(int errorCode) {
        if (OnUnexpectedErrorOccurred != null) {
            OnUnexpectedErrorOccurred(errorCode);
        }
    }
    
    public bool PurchaseItemWithProductID(string productID) {
        FUStoreProduct product = FindProductByID(productID);
        
        // note that a product can be purchased only when it is found in consumableProducts or nonconsumableProducts 
        // (so that the SOOMLA/IAB Store can find it too)

        if (product != null) {
            // The outcome arrives later through OnMarketPurchase or OnMarketPurchaseCancelled, so
            // returning true only means the request was started.
            StoreInventory.BuyItem(productID);
            return true;
        } else {
            return false;
        }
    }
    
    public void RestorePurchase() {
        // The restore is requested as a Soomla inventory refresh.
        SoomlaStore.RefreshInventory();
    }
    
    public void RefreshMarketItemsDetails() {
        // Results come back through OnMarketItemsRefreshFinished or OnMarketItemsRefreshFailed.
        SoomlaStore.RefreshMarketItemsDetails();
    }
    
    public bool IsNonConsumableItemPurchased(string productID) {
        foreach (FUStoreProduct product in nonconsumableProducts) {
            if (product.ProductId == productID) {
                // Unlike entitledProducts, this reads the live balance and requires it to be
                // exactly 1.
                return (StoreInventory.GetItemBalance(product.ProductId) == 1);
            }
        }
        return false;
    }

    #region Loader
	private Dictionary<string, string>[] ReadCSVFile(string file) {
        string csvText;
        
        TextAsset data = Resources.Load<TextAsset>("Files/" + file);
        if (data == null) {
            Debug.LogError(": Failed to load file: " + file);
            return new Dictionary<string, string>[0];
        }
        csvText = data.text;
        
        // split into rows
        string[] lines = csvText.Split("\n"[0]);
        
        // split into columns
        string[] cols = lines[0].Trim().Split(","[0]);
        
        // One slot for each line after the header. A trailing newline gives a final row whose
        // cells are all empty, and GetProductFromCSVDataByType then skips it because IAP_DOLLARS
        // is empty.
        var rows = new Dictionary<string, string>[lines.Length - 1];
        
        for (int i=1; i < lines.Length; i++) {
            string csvString = string.Empty;
            
            bool inQuote = false;
            string line = lines[i];
            for (int l=0; l < line.Length; l++) {
                char c = line[l];
                // Quote characters stay in the text and only toggle whether commas split fields.
                // For example, a,"b,c",d becomes a|"b,c"|d, so the middle cell is "b,c" with its
                // quotes.
                if (c == '"') {
                    inQuote = !inQuote;
                }
                // Commas outside quotes become | so the row can be split on that character; a
                // literal | in a cell also splits it.
                if (c == ',' && !inQuote) {
                    csvString += "|";
                }
                else {
                    csvString += c.ToString();
                }
            }
            
            // Trim removes the \r left by Windows line endings, plus any leading or trailing
            // whitespace on the line, before splitting.
            string[] vals = csvString.Trim().Split("|"[0]);
            var entry = new Dictionary<string, string>();
            for (int j=0; j < cols.Length; j++) {
                string col = cols[j].Trim();
                // Missing trailing cells become empty strings and cells beyond the header count
                // are dropped. Cell values are not trimmed, unlike column names.
                entry[col] = j < vals.Length ? vals[j] : string.Empty;
            }
            rows[i-1] = entry;
        }
        return rows;
    }
    #endregion
}
