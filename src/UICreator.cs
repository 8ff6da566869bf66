/*
 * A test screen for the store manager. It subscribes to FUStoreManager's events in Start and
 * writes each event to the log text and the console. It adds a purchased product's value to the
 * money counter, and each frame it shows whether one fixed product is entitled. Buttons call the
 * purchase and restore handlers.
 */
using UnityEngine;
using UnityEngine.UI;

public class UICreator : MonoBehaviour
{
	public Text money;
	public Text logText;
	public Text unlock;

	private FUStoreManager storeManager;


	void Start () 
	{
		money.text = 0.ToString();
		storeManager = FUStoreManager.Instance;
		storeManager.OnProductInfoRefreshed += OnProductInfoRefreshed;
		storeManager.OnPurchaseFinished += OnPurchaseFinished;
		storeManager.OnPurchaseCancelled += OnPurchaseCancelled;
		storeManager.OnRestorePurchaseFinished += OnRestorePurchaseFinished;
		storeManager.OnUnexpectedErrorOccurred += OnUnexpectedErrorOccurred;

	}

	void Update () 
	{
		bool isUnlock = storeManager.entitledProducts["soomlastoretest_nc_at1_item1"];
		unlock.text = (isUnlock?"Purchased": "not purchased yet");
	}

	void OnProductInfoRefreshed(bool success, string error)
	{
		string s = "OnProductInfoRefreshed success:" + success + " error: " + error;
		LetsLogIt(s);
	}

	void LetsLogIt(string s)
	{
		Debug.Log(s);
		logText.text = s;
	}

	void OnPurchaseFinished(FUStoreProduct product)
	{
		// The counter text holds the running total, set to 0 in Start, and must stay numeric for
		// ToInt32; for example, 100 plus a product value of 50 shows 150.
		int i = System.Convert.ToInt32(money.text);
		money.text = (i + product.ProductValue).ToString();
		string s = "OnPurchaseFinished " + product.ProductId;
		LetsLogIt(s);
	}

	void OnPurchaseCancelled(FUStoreProduct product)
	{
		string s = "OnPurchaseCancelled " + product.ProductId;
		LetsLogIt(s);
	}

	void OnRestorePurchaseFinished(bool success)
	{
		string s = "OnRestorePurchaseFinished   Success:" + success;
		LetsLogIt(s);
	}

	void OnUnexpectedErrorOccurred(int errorCode)
	{
		string s = "OnUnexpectedErrorOccurred   error:" + errorCode;
		LetsLogIt(s);
	}

    public void OnPurchasedPressed(string productID)
    {
    	Debug.Log(productID);
        storeManager.PurchaseItemWithProductID(productID);
    }

   	public void OnRestorePressed()
    {
    	storeManager.RestorePurchase();
    }
}
