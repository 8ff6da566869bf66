using UnityEngine;

public class ShopOverlay : MISARENScrollingOverlay 
{
    public UILabel labelTitle;
    public UILabel labelDescription;
    public UILabel labelPrice;
    public UILabel labelPremium;
    public UISprite iconPremium;

    public IAPItem iap;
    public IAPManager.IAPType type;

    public override void Preload ()
    {
        base.Preload();

        foreach(IAPItem i in Singleton<IAPManager>.instance.dictionary[type])
        {
            GameObject o = Macro.InstantiatePrefab("UI/Shop/ShopSelector");
            ShopSelector s = o.GetComponent<ShopSelector>();
            s.item = i;
            
            scrollView.AddItem(o.gameObject);
        }

    }

    public override void Hide ()
    {
        UILayer l = Singleton<UIController>.instance.GetLayer(Constants.UI_LAYER_OVERLAY);
        GameObject current = Singleton<UIController>.instance.GetCurrent(Constants.UI_LAYER_OVERLAY);
 
        if(current != null && l.isEnabled && current.GetComponent<ShopOverlay>() != null)
        {
            transform.localPosition = Vector3.zero;
        }
        else
        {
            base.Hide ();
        }
    }

    public override void Show ()
    {
        UILayer l = Singleton<UIController>.instance.GetLayer(Constants.UI_LAYER_OVERLAY);
        GameObject current = Singleton<UIController>.instance.GetCurrent(Constants.UI_LAYER_OVERLAY);
 
        if(current != null && l.isEnabled && current.GetComponent<ShopOverlay>() != null)
        {
            transform.localPosition = Vector3.zero;
        }
        else
        {
            base.Show();
        }

        scrollView.CenterOnFirstItem();
    }

    protected override void OnRecenter(GameObject centeredObject)
    {
        foreach(GameObject o in scrollView.items)
        {
            o.GetComponentInChildren<ShopSelector>().Hide();
        }

        centeredObject.GetComponentInChildren<ShopSelector>().Show();

        iap = centeredObject.GetComponentInChildren<ShopSelector>().item;

        labelTitle.text = iap.title;
        labelDescription.text = iap.description;
        labelPrice.text = string.IsNullOrEmpty(iap.priceString) ? Macro.IAPDollarString(iap.price) : iap.priceString;
        labelPremium.text = Macro.PriceStringProper(iap.premium);

        labelPrice.gameObject.SetActive(iap.price > 0);
        labelPremium.gameObject.SetActive(iap.premium > 0);
        iconPremium.gameObject.SetActive(iap.premium > 0);

        Singleton<LocalizationManager>.instance.AddLocalization(labelTitle, iap.title);
        Singleton<LocalizationManager>.instance.AddLocalization(labelDescription, iap.description);
    }

    public void Purchase()
    {
        if(iap != null)
        {
            if(iap.productID == null || iap.productID.Length == 0)
            {
                // Purchase with Premium Currency

                bool showingBonusTimer = iap.bonus != null && iap.bonus.duration > 0 && iap.bonus.isActive;
                if(!showingBonusTimer && iap.premium > 0)
                {
                    if(Singleton<CurrencyManager>.instance.SpendPremium(iap.premium))
                    {
                        ShopPurchasePopUp p = Singleton<MenuNotificationManager>.instance.ShowPopUp(MenuNotificationManager.PopUpType.ShopPurchase).GetComponent<ShopPurchasePopUp>();
                        p.callback = () => 
                        {
                            iap.Purchase();
                        #if UNITY_IOS
                            MISARENFlurryManager.Instance.LogIAPEvent(iap.itemName);
                        #elif UNITY_ANDROID
                            MISARENFlurryManager.Instance.LogIAPEvent(iap.itemName);
                        #endif
                        };
                    }
                }
            }
            else
            {
                if(!iap.isConsumable && FUStoreManager.Instance.IsNonConsumableItemPurchased(iap.productID))
                {
                    iap.Purchase();
                    return;
                }
                
                Singleton<GameController>.instance.SetTouch(false);
                Debug.Log("Store Start purchase " + iap.productID);

                AddDelegates();

                Singleton<GameController>.instance.storeManager.PurchaseItemWithProductID(iap.productID);
            }
        }
    }

    private void AddDelegates()
    {
        Singleton<GameController>.instance.storeManager.OnPurchaseFinished += OnPurchaseFinished;
        Singleton<GameController>.instance.storeManager.OnPurchaseCancelled += OnPurchaseCancelled;
        Singleton<GameController>.instance.storeManager.OnUnexpectedErrorOccurred += OnUnexpectedErrorOccurred;
    }

    private void RemoveDelegates()
    {
        Singleton<GameController>.instance.storeManager.OnPurchaseFinished -= OnPurchaseFinished;
        Singleton<GameController>.instance.storeManager.OnPurchaseCancelled -= OnPurchaseCancelled;
        Singleton<GameController>.instance.storeManager.OnUnexpectedErrorOccurred -= OnUnexpectedErrorOccurred;
    }

    private void OnPurchaseFinished(FUStoreProduct product)
    {
        Singleton<GameController>.instance.SetTouch(true);

        IAPItem item = Singleton<IAPManager>.instance.GetIAPItem(product.ProductId);

        Debug.Log("Store OnPurchaseFinished " + product.ProductId);

        item.Purchase();

        if(product.type == FUStoreProduct.ProductType.CONSUMABLE)
        {
            Singleton<GameController>.instance.storeManager.RestorePurchase();
        }

    #if UNITY_IOS
        MISARENFlurryManager.Instance.LogIAPEvent(item.itemName);
    #elif UNITY_ANDROID
        MISARENFlurryManager.Instance.LogIAPEvent(item.itemName);
    #endif
        RemoveDelegates();
    }

    private void OnPurchaseCancelled(FUStoreProduct product)
    {
        Singleton<GameController>.instance.SetTouch(true);

        Debug.Log("Store OnPurchaseCancelled " + product.ProductId);

        RemoveDelegates();
    }

    private void OnUnexpectedErrorOccurred(int error)
    {
        Singleton<GameController>.instance.SetTouch(true);

        Debug.Log("Store OnUnexpectedErrorOccurred error:" + error);

        RemoveDelegates();
    }

    public override void Back ()
    {
        Singleton<PYUIController>.instance.Goto(Singleton<MenuNotificationManager>.instance.GetMenuPath(MenuNotificationManager.MenuNotificationType.MainMenu), Constants.UI_LAYER_OVERLAY);
    }
}
