/*
 * Drives one horizontal merchandise row in the UI. Assigning merch sets the icon and refreshes the
 * labels. Update keeps the time, stock, rate and stock bar current every frame, and the button
 * handlers pass restock, advertise and detail requests on to the Merchandise and the managers.
 * From Awake until OnDestroy the row listens to MerchandiseManager's out-of-stock event,
 * refreshing only when the event names its own merch. Whether the row counts as unlocked decides
 * which of the restock and purchase buttons is shown, and whether the widgets under showOnUnlock
 * are enabled or greyed.
 */
using UnityEngine;

public class MerchandiseSelectorHorizontal : MonoBehaviour
{
    public UILabel labelRestockCost;
    public UILabel labelAdLevel;
    public UILabel labelTimeLeft;
    public UILabel labelStock;
    public UILabel labelCPS;
    public UILabel labelTitle;
    public UILabel labelUpgradeLevel;
    public UISlider progressBar;
    public GameObject showOnUnlock;
    public UISprite icon;
    public UILabel labelRestock;
    public UIButton buttonRestock;
    public UIButton buttonPurchase;
    public GameObject upgradeObj;
    public GameObject restockObj;

    /// <summary>
    /// Serialized backing field; writing it directly skips the icon and label refresh that the
    /// merch setter performs.
    /// </summary>
    [SerializeField]
    private Merchandise _merch;

    // ============================================================================
    // Setters/Getters
    // ============================================================================

    public Merchandise merch
    {
        set
        {
            _merch = value;

            // A null merch leaves the icon as it was, and updateMerch does nothing for null
            // either.
            if(merch != null)
            {
                icon.spriteName = merch.icon;
                icon.MakePixelPerfect();
                icon.SetIconSize(2);
            }

            updateMerch();
        }
        get
        {
            return _merch;
        }
    }

    // ============================================================================
    // Main Methods
    // ============================================================================

    private void updateMerch()
    {
        if(merch != null)
        {
            labelTitle.text = string.Format("{0}", merch.itemName);
            // Levels are stored from zero, so a stored upgradeLevel of 0 is shown as Lvl 1.
            labelUpgradeLevel.text = string.Format("Lvl {0}", merch.upgradeLevel + 1);
            labelAdLevel.text = string.Format("Lvl {0}", merch.advertisingLevel + 1);

            updateShowOnUnlock();
        }
    }

    private void updateShowOnUnlock()
    {
        if(merch != null)
        {
            // The row is unlocked once anything has been spent on this merch or it holds any
            // stock, e.g. cashSpent 0 with stock 3 still counts as unlocked.
            bool unlocked = merch.cashSpent > 0 || merch.stock > 0;

            // Buttons under showOnUnlock are enabled or disabled; every other widget is instead
            // tinted white or grey over 0.2 seconds with an ease-in-out tween.
            foreach(UIWidget o in showOnUnlock.GetComponentsInChildren<UIWidget>())
            {
                UIButton b = o.GetComponent<UIButton>();

                if(b != null)
                {
                    b.ButtonSetEnabled(unlocked);
                }
                else
                {
                    Color toColor = unlocked ? Constants.UI_COLOR_WHITE : Color.gray;
                    TweenColor tc = TweenColor.Begin(o.gameObject, 0.2f, toColor);
                    tc.method = UITweener.Method.EaseInOut;
                }
            }

            // Exactly one of the two buttons is active: restock once unlocked, purchase before
            // that.
            buttonRestock.gameObject.SetActive(unlocked);
            buttonPurchase.gameObject.SetActive(!unlocked);

            labelRestockCost.text = string.Format("{0}", Macro.PriceString(merch.restockCost));
        }
    }

    // ============================================================================
    // Event Handlers
    // ============================================================================

    private void Awake()
    {
        // Subscribing in Awake and unsubscribing in OnDestroy keeps the handler attached for the
        // object's whole life, including while it is disabled.
        Singleton<MerchandiseManager>.instance.OnMerchOutOfStock += OnMerchOutOfStock;
    }

    private void OnDestroy()
    {
        Singleton<MerchandiseManager>.instance.OnMerchOutOfStock -= OnMerchOutOfStock;
    }

    private void OnMerchOutOfStock(Merchandise merch)
    {
        // The event fires for any merch, so the row ignores it unless it is the same merch as this
        // row's.
        if(merch == this.merch)
        {
            updateMerch();
        }
    }

    private void OnEnable()
    {
        if(merch != null)
        {
            // Snap the bar on enable so it does not animate up from a stale value; a stockMax of
            // zero would divide by zero here and in Update.
            progressBar.value = (float)merch.stock / (float)merch.stockMax;
        }
        // Labels are refreshed on every enable, since values may have changed while the row was
        // hidden.
        updateMerch();
    }

    private void Update()
    {
        if(merch != null)
        {
            labelTimeLeft.text = string.Format("{0}", Macro.TimeString(merch.timeLeft));

            labelStock.text = string.Format("{0}/{1}", merch.stock, merch.stockMax);
            labelCPS.text = string.Format("{0}/{1}", Macro.PriceString(merch.cpsTrue), Singleton<LocalizationManager>.instance.GetLocalization("SEC"));
        
            // Each frame the bar moves a fraction 10*deltaTime of the remaining distance toward
            // stock/stockMax. For example, with stock 5 of 10, bar at 0.2 and deltaTime 1/60, t is
            // about 0.167 and the bar becomes 0.25. Lerp clamps t, so a deltaTime of 0.1 or more
            // snaps the bar straight to the target.
            progressBar.value = Mathf.Lerp(progressBar.value, (float)merch.stock / (float)merch.stockMax, 10 * Time.deltaTime);

            // ButtonSetEnabled runs only when the button's state disagrees with the stock, so it
            // fires once per change rather than every frame; restock is enabled only while stock
            // is zero or below.
            if( (merch.stock > 0 && buttonRestock.isEnabled) || (merch.stock <= 0 && !buttonRestock.isEnabled))
            {
                buttonRestock.ButtonSetEnabled(merch.stock <= 0, merch.stock <= 0 ? Color.white : new Color(0.6666667f, 0.6666667f, 0.6666667f, 1));
            }
        }
    }

    // ============================================================================
    // Action Methods
    // ============================================================================
    public void Restock()
    {
        if(merch == null)
        {
            return;
        }

        // The refresh and the level-up animation on the stock label happen only when Restock
        // returns true; a false return leaves the row unchanged.
        if(merch.Restock())
        {
            updateMerch();
            Singleton<GameController>.instance.gameAnimationController.AnimateLevelUp(labelStock.gameObject);
        }
    }

    public void Upgrade()
    {
        // Upgrading goes through the detail overlay rather than acting on the merch directly.
        ShowDetails();
    }

    public void Advertise()
    {
        if(merch == null)
        {
            return;
        }

        // The labels are refreshed after Advertise whatever it did.
        merch.Advertise();
        updateMerch();
    }


    public void ShowDetails()
    {
        // The detail overlay is shown first and then handed this row's merch.
        MerchandiseDetailOverlay o = Singleton<MenuNotificationManager>.instance.ShowMenu(MenuNotificationManager.MenuNotificationType.MerchandiseDetail, false).GetComponent<MerchandiseDetailOverlay>();
        o.merch = merch;
    }

}
