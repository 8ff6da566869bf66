using UnityEngine;
/*
 * Daily Gifts screen class
 */ 
public class DailyOverlay : MISARENOverlay {

    /// <summary>
    /// Entry to daily gifts. DAILY_GIFTS_TODAY selects which of the free, video and
    /// premium-purchase buttons are shown. The free card moves the count from 0 to 1. At 1, the
    /// video card moves it on, and the menu badge is set to 1. Premium purchases at that point
    /// leave the count unchanged, so the video offer stays. The button layout refreshes whenever
    /// the value-change event reports this count.
    /// </summary>
    public UILabel labelPremium;
    public UIButton buttonPurchase;
    public UIButton buttonVideo;
    public UIButton buttonFree;
    public float cardCost = 2;
	
    /// <summary>
    /// The cost label is set once, from the value at startup.
    /// </summary>
    public override void Start() {
        base.Start();
        cardCost = Singleton<GameValueManager>.instance.GetValue(GameValueManager.GameValueType.DAILY_GIFT_COST);
        labelPremium.GetComponent<PYLabel>().SetText(cardCost.ToString(),true);
		
        Singleton<GameValueManager>.instance.OnValueChanged += OnGameValueChanged;

        UpdateGiftState();
    }

    public override void OnShow()
    {
        Singleton<MenuNotificationManager>.instance.ClearNotifications(MenuNotificationManager.MenuNotificationType.Daily); 
        base.OnShow();
    }

    /// <summary>
    /// Unsubscribes so the singleton does not keep calling a destroyed overlay.
    /// </summary>
    void OnDestroy()
    {
        Singleton<GameValueManager>.instance.OnValueChanged -= OnGameValueChanged;
    }

    void OnGameValueChanged(GameValueManager.GameValueType type, float value)
    {
        if(type == GameValueManager.GameValueType.DAILY_GIFTS_TODAY)
        {
            UpdateGiftState();
        }
    }

    private void UpdateGiftState()
    {
        // how many gifts has the player claimed today
        float freeGiftsToday = Singleton<GameValueManager>.instance.GetValue(GameValueManager.GameValueType.DAILY_GIFTS_TODAY);
        // Any count from above 0 up to 1 counts as one claimed gift; above 1 only the purchase
        // button remains.
        if (freeGiftsToday <= 0f) // neither free gift or premium gifts have been claimed
        {
            // show free gift only
            buttonFree.gameObject.SetActive(true);
            buttonPurchase.gameObject.SetActive(false);
            buttonVideo.gameObject.SetActive(false);
        }
        else if (freeGiftsToday <= 1f) // one free gift was claimed today
        {
            // activate video
            buttonFree.gameObject.SetActive(false);
            buttonPurchase.gameObject.SetActive(true);
            buttonVideo.gameObject.SetActive(true);
        }
        else
        {
            buttonFree.gameObject.SetActive(false);
            buttonPurchase.gameObject.SetActive(true);
            buttonVideo.gameObject.SetActive(false);
        }
		
        // The badge is shown only at exactly one claim, when the video card is the pending offer.
        if (freeGiftsToday == 1f)
        {
            Singleton<MenuNotificationManager>.instance.SetNotificationCount(
                MenuNotificationManager.MenuNotificationType.Daily, 1);
        }
        else
        {
            Singleton<MenuNotificationManager>.instance.SetNotificationCount(
                MenuNotificationManager.MenuNotificationType.Daily, 0);
        }

    }

    public void OnBuyCard() {
        // The pop-up opens only if the premium currency was actually spent.
        if (Singleton<CurrencyManager>.instance.SpendCurrency(CurrencyManager.CurrencyType.PREMIUM, cardCost, null)) {
            Singleton<DailyGiftManager>.instance.ShowDailyGiftPopUp(
                DailyGiftManager.DailyGiftType.DailyGiftPremium);
			// The counter advances only once it is already above 1. A purchase at count 1 leaves
			// it at 1, so the video button stays.
			if(Singleton<GameValueManager>.instance.GetValue(GameValueManager.GameValueType.DAILY_GIFTS_TODAY) > 1)
			{
				Singleton<GameValueManager>.instance.AddValue(GameValueManager.GameValueType.DAILY_GIFTS_TODAY, 1);
            }
        }
    }

    public void OnBuyCardWithVideo() {
        Singleton<GameController>.instance.ShowVideo(() => {
            Singleton<DailyGiftManager>.instance.ShowDailyGiftPopUp(
                DailyGiftManager.DailyGiftType.DailyGiftPremium);
            // At count 1, watching the video moves the count to 2, which hides the video button
            // and clears the badge.
            if (Singleton<GameValueManager>.instance.GetValue(GameValueManager.GameValueType.DAILY_GIFTS_TODAY) > 0)
            {
                Singleton<GameValueManager>.instance.AddValue(GameValueManager.GameValueType.DAILY_GIFTS_TODAY, 1);
            }
        }, true);
    }
	
    public void OnFreeCard(){
        Singleton<DailyGiftManager>.instance.ShowDailyGiftPopUp(DailyGiftManager.DailyGiftType.DailyGiftPremium);
        Singleton<GameValueManager>.instance.AddValue(GameValueManager.GameValueType.DAILY_GIFTS_TODAY, 1);
    }

}
