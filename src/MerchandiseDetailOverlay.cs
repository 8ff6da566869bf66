/*
 * Shows and acts on a single merchandise item: its name, icon, stock, timer, income and the costs
 * of restocking, upgrading, advertising or passing a paywall. Assigning merch runs updateMerch,
 * which fills the mostly static labels and the locked or unlocked state, while Update refreshes
 * stock, timer, income and the progress bar every frame. Restock, Upgrade and Advertise forward to
 * the item and, only when it reports success, refresh the labels and animate the affected ones.
 * Preload subscribes to the out-of-stock event and OnDestroy unsubscribes.
 */
using UnityEngine;

public class MerchandiseDetailOverlay : MISARENOverlay 
{
    public UILabel labelTitle;
    public UILabel labelDescription;
    public UILabel labelCPS;
    public UILabel labelStock;

    public UILabel labelTime;
    public UILabel labelRestockCost;

    public UILabel labelUpgradeLevel;
    public UILabel labelUpgradeStock;
    public UILabel labelUpgradeCPS;
    public UILabel labelUpgradeCost;

    public UILabel labelAdLevel;
    public UILabel labelAdPercentage;
    public UILabel labelAdCost;

    public UISlider progressBar;

    public UISprite icon; 
    public UILabel cps;
    public UILabel labelRestock;

    public GameObject showOnUnlock;

    public GameObject restockObj;
    public GameObject upgradeObj;
    public GameObject advertiseObj;

    public UILabel labelPaywallCost;

    public UIButton buttonRestock;
    public UIButton buttonPurchase;
    public UIButton buttonUpgrade;
    public UIButton buttonPaywall;

    [SerializeField] Merchandise _merch;
    public Merchandise merch 
    {
        get 
        {
            return this._merch;
        }
        set 
        {
            this._merch = value;
            updateMerch ();
        }
    }

    float prevCPS = 0;

    public override void Preload ()
    {
        base.Preload ();
        MerchandiseManager.instance.OnMerchOutOfStock += OnMerchOutOfStock;
    }

    void OnDestroy()
    {
        MerchandiseManager.instance.OnMerchOutOfStock -= OnMerchOutOfStock;
    }

    void OnMerchOutOfStock (Merchandise merch)
    {
        // The event fires for any item; only the one on display is refreshed.
        if (merch == this.merch)
        {
            updateMerch();
        }
    }

    void updateMerch()
    {
        // A null merch leaves the previous labels in place.
        if (merch != null)
        {
            this.icon.spriteName = this.merch.icon;
            this.icon.MakePixelPerfect();
            Macro.SetIconSize(this.icon, 2.0f);

            this.labelUpgradeCost.text  = string.Format("{0}", Macro.PriceString(this.merch.upgradeCost));
            this.labelAdCost.text       = string.Format("{0}", Macro.PriceString(this.merch.advertiseCost));

            this.labelUpgradeStock.text   = string.Format("+{0} {1}", this.merch.upgradeStockIncrease, LocalizationManager.instance.GetLocalization("MAX_STOCK"));
            this.labelUpgradeCPS.text     = string.Format("+{0}/{1}", Macro.PriceString(this.merch.cpsNextLevelIncrease), LocalizationManager.instance.GetLocalization("SEC"));

            this.labelTitle.text        = string.Format("{0}", this.merch.itemName);
            this.labelDescription.text        = string.Format("{0}", this.merch.description);

            // Levels are stored from zero and shown from one: upgradeLevel 0 reads Lvl 1.
            this.labelUpgradeLevel.text = string.Format("Lvl {0}", this.merch.upgradeLevel + 1);
            this.labelAdLevel.text      = string.Format("Lvl {0}", this.merch.advertisingLevel + 1);
            
            // Exactly one of the paywall and upgrade buttons is visible: a pending paywall
            // replaces the upgrade button.
            buttonPaywall.gameObject.SetActive(this.merch.currentPaywall != null);
            buttonUpgrade.gameObject.SetActive(this.merch.currentPaywall == null);

            if (this.merch.currentPaywall != null)
            {
                this.labelPaywallCost.text = string.Format("{0}", Macro.PriceString(this.merch.GetCurrentPaywallCost()));
            }

            updateShowOnUnlock();
        }
    }

    void updateShowOnUnlock()
    {
        if (this.merch != null)
        {
            // An item counts as unlocked once any cash has been spent on it or it holds stock.
            bool itemUnlocked = (this.merch.cashSpent > 0 || this.merch.stock > 0);

            // Buttons under showOnUnlock are enabled or disabled; every other widget there is
            // tinted white or gray over 0.2 s.
            foreach(UIWidget widget in showOnUnlock.GetComponentsInChildren<UIWidget>())
            {
                UIButton button = widget.GetComponent<UIButton>();
                if (button != null)
                {
                    Macro.ButtonSetEnabled(button, itemUnlocked);
                }
                else 
                {
                    Color color = (itemUnlocked == true) ? Constants.UI_COLOR_WHITE : Color.gray;
                    TweenColor.Begin(widget.gameObject, 0.2f, color).method = UITweener.Method.EaseInOut;
                }   
            }

            // Restock and purchase buttons are mutually exclusive: a locked item offers purchase,
            // an unlocked one restock.
            buttonRestock.gameObject.SetActive(itemUnlocked);
            buttonPurchase.gameObject.SetActive(!itemUnlocked);

            labelRestockCost.text = string.Format("{0}", Macro.PriceString(this.merch.restockCost));
        }
    }

    bool isReady = false;
    void OnDisable()
    {
        // Cleared on disable so the first Update after re-enabling does not blink against a
        // previous income that may be stale.
        isReady = false;
    }

    void Update()
    {
        if (merch != null)
        {
            labelTime.text          = string.Format("{0}", Macro.TimeString(this.merch.timeLeft));
            labelStock.text         = string.Format("{0}/{1}", this.merch.stock, this.merch.stockMax);
            labelCPS.text           = string.Format("{0}/{1}", Macro.PriceString(this.merch.cpsTrue), LocalizationManager.instance.GetLocalization("SEC"));

            // Eases the bar a fraction of the gap per frame toward stock over capacity; casting
            // stock first makes the division fractional. Example: stock 5 of 20 gives a target of
            // 0.25, and from 0 at 60 fps the bar shows about 0.04 after one frame.
            progressBar.value       = Mathf.Lerp(this.progressBar.value, (float)this.merch.stock/merch.stockMax, 10.0f * Time.deltaTime);

            // Restock is meant to be enabled only at zero stock; the call runs only when the
            // button's state disagrees with that, not on every frame.
            if (this.merch.stock > 0 && this.buttonRestock.isEnabled == true || this.merch.stock <= 0 && this.buttonRestock.isEnabled == false)
            {
                Macro.ButtonSetEnabled(this.buttonRestock, this.merch.stock <= 0, this.merch.stock <= 0 ? Color.white : new Color(0.6666667f, 0.6666667f, 0.6666667f));
            }
        }

        // Shows total income across all merchandise, not this item's.
        float cpsValue = (float)MerchandiseManager.instance.totalCPS;
        cps.text = string.Format("{0}/{1}", Macro.PriceString(cpsValue), LocalizationManager.instance.GetLocalization("SEC"));

        // Tweens only on crossing zero, turning green when income starts and white when it stops.
        if (prevCPS <= 0 && cpsValue > 0)
            TweenColor.Begin(this.cps.gameObject, 0.3f, Constants.UI_COLOR_GREEN);
        else if(prevCPS > 0 && cpsValue <= 0)
            TweenColor.Begin(this.cps.gameObject, 0.3f, Constants.UI_COLOR_WHITE);

        // Blinks whenever total income rises between frames, except on the first frame after
        // enabling.
        if (isReady == true && cpsValue > prevCPS)
            PYAnimationFramework.instance.Blink(this.cps.gameObject, 0.1f, Vector3.one * 1f, Constants.UI_COLOR_WHITE, Constants.UI_COLOR_GREEN);

        prevCPS = cpsValue;

        isReady = true;
    }

    public void Restock()
    {
        if(merch == null) return;

        // Restock reports success; on failure nothing is refreshed or animated.
        if(merch.Restock())
        {
            updateMerch();
            GameController.instance.gameAnimationController.AnimateLevelUp(labelStock.gameObject);
        }
    }

    public void Upgrade()
    {
        if (merch == null) return;

        if (merch.Upgrade()) 
        {
            this.updateMerch();

            // An upgrade changes restock and upgrade figures, so every label under both groups is
            // animated.
            foreach(UILabel label in this.restockObj.GetComponentsInChildren<UILabel>())
            {
                GameController.instance.gameAnimationController.AnimateLevelUp(label.gameObject);
            }

            foreach(UILabel label in this.upgradeObj.GetComponentsInChildren<UILabel>())
            {
                GameController.instance.gameAnimationController.AnimateLevelUp(label.gameObject);
            }

        }
    }

    public void Advertise() 
    {
        if (merch == null) return;

        if (merch.Advertise()) 
        {
            this.updateMerch();

            foreach(UILabel label in this.advertiseObj.GetComponentsInChildren<UILabel>())
            {
                GameController.instance.gameAnimationController.AnimateLevelUp(label.gameObject);
            }
            
            // Advertising animates its own labels and also the item's income label.
            GameController.instance.gameAnimationController.AnimateLevelUp(labelCPS.gameObject);
        }
    }
}
