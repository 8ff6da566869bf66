/*
 * Drives the top HUD bar. It shows cash, premium currency and income per second, pulses the coin
 * or gem icon whenever that balance changes, and opens or toggles the overlay menus from its
 * buttons. Start subscribes to the currency, notification and UI-layer events, and OnDestroy
 * removes the same handlers. Update rewrites the labels every frame, easing the cash figure toward
 * the balance while the premium figure jumps straight to it. prevCPS is shared state: Update keeps
 * it as last frame's income, and the coin pulse reads it to pick the color to return to.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class GamePanel : PYUIObjectExtended
{
    public UILabel      labelCash;
    public UILabel      labelPremium;
    public UILabel      labelCPS;

    public NewsPanelUI newsPanel;

    public BoostBar     boostBar;

    public UIButton     buttonCash;
    public UIButton     buttonGem;
    public UIButton     buttonMenu;

    public GameObject   iconCoin;
    public GameObject   iconGem;

    Color       labelCashColor;
    Color       labelPremiumColor;

    UISprite    spriteCoin;
    UISprite    spriteGem;

    float       currentCash;
    float       currentGem;

    public MenuNotificationBadge      badgeNotification;

    void Start()
    {
        MenuNotificationManager.instance.OnMenuNotificationCountChanged += OnMenuNotificationReceived;
        CurrencyManager.instance.OnCashGained += OnCashChanged;
        CurrencyManager.instance.OnCashSpent += OnCashChanged;
        
        CurrencyManager.instance.OnPremiumGained += OnPremiumChanged;
        CurrencyManager.instance.OnPremiumSpent += OnPremiumChanged;
        
        PYUIController.instance.OnLayerUpdate += OnLayerStatusChanged;

        // The cash pulse animation restores labelCPS to this color while there is no income (aqua
        // while there is), so it is read from labelCPS, not labelCash.
        labelCashColor      = this.labelCPS.color;
        labelPremiumColor   = this.labelPremium.color;

        this.spriteCoin     = this.iconCoin.GetComponentInChildren<UISprite>();
        this.spriteGem      = this.iconGem.GetComponentInChildren<UISprite>();

        // The handler ignores its argument and reads the total from the manager, so calling it
        // with null seeds the badge before any notification event arrives.
        OnMenuNotificationReceived(null);
    }

    void OnDestroy()
    {
        MenuNotificationManager.instance.OnMenuNotificationCountChanged -= OnMenuNotificationReceived;
        CurrencyManager.instance.OnCashGained -= OnCashChanged;
        CurrencyManager.instance.OnCashSpent -= OnCashChanged;

        CurrencyManager.instance.OnPremiumGained -= OnPremiumChanged;
        CurrencyManager.instance.OnPremiumSpent -= OnPremiumChanged;

        PYUIController.instance.OnLayerUpdate -= OnLayerStatusChanged;
    }

    // LayerStatus
    void OnLayerStatusChanged (PYUILayer layer, bool enabled) 
    {
        if (layer.name == Constants.UI_LAYER_OVERLAY) 
        {
            // The menu button shows the close sprite while the overlay layer is enabled and the
            // plain menu sprite otherwise; changes to any other layer are ignored.
            this.buttonMenu.normalSprite = (enabled == true) ? "btn_menu_close" : "btn_menu"; 
        }
    }

    // MenuNotification
    void OnMenuNotificationReceived (MenuNotification notification)
    {
        this.badgeNotification.count = MenuNotificationManager.instance.TotalNotificationCount();
    }

    // Cash
    void OnCashChanged (float amount) {
        // Gains and spends both route to the same pulse.
        AnimateCoinMenu (amount);
    }

    // Premium
    void OnPremiumChanged (float amount) {
        AnimateGemMenu (amount);
    }

    float prevCPS = 0;

    void Update ()
    {
        float cps   = CurrencyManager.instance.cps;
        this.labelCPS.text     = string.Format ("{0}/{1}", Macro.PriceString(cps), LocalizationManager.instance.GetLocalization("SEC"));

        // The color tween starts only when income crosses zero, not every frame: 0 to 5 turns the
        // label aqua, 5 to 0 turns it white, and 3 to 7 starts nothing.
        if (prevCPS <= 0 && cps > 0)
            TweenColor.Begin(this.labelCPS.gameObject, 0.3f, Constants.UI_COLOR_AQUA);
        else if(prevCPS > 0 && cps <= 0)
            TweenColor.Begin(this.labelCPS.gameObject, 0.3f, Constants.UI_COLOR_WHITE);

        // Stored after the checks so the next frame compares against this one;
        // AnimateCoinMenuHelper also reads it to choose its restore color.
        prevCPS = cps;


        // Displayed cash moves about a tenth of the gap per frame at 100 fps, and Ceil rounds up
        // so the count never shows a fraction. Example: showing 0 with cash 1000 at 60 fps gives
        // 167 after one frame.
        // Going down Floor does the same; neither passes the balance, so the count reaches it.
        float eased = Mathf.Lerp(currentCash, CurrencyManager.instance.cash, 10.0f*Time.deltaTime);
        // Mathf.Lerp clamps its factor to 1, so at 10 fps or slower the count lands on the balance
        // in a single frame.
        currentCash = (eased < currentCash) ? Mathf.Max(Mathf.Floor(eased), CurrencyManager.instance.cash) : Mathf.Min(Mathf.Ceil(eased), CurrencyManager.instance.cash);
        // Premium is shown at its exact balance each frame, with no easing.
        currentGem  = CurrencyManager.instance.premium;

        this.labelCash.text     = Macro.PriceString(currentCash);
        this.labelPremium.text  = Macro.PriceString(currentGem);
    }

    public void ShowGemMenu()
    {
        MenuNotificationManager.MenuNotificationType menuType = MenuNotificationManager.MenuNotificationType.Shop;
        ShowOrToggle (menuType);
    }

    public void ShowCoinMenu() {
        // Records a button-press event before the menu logic; the gem button records none.
        MISARENFlurryManager.Instance.LogButtonPressEvent("Button_Money_Bar");
        MenuNotificationManager.MenuNotificationType menuType = MenuNotificationManager.MenuNotificationType.Merchandise;
        ShowOrToggle (menuType);
    }

    public void ShowMainMenu() {
        PYAudioController.instance.GetSoundEffect("lock_sound_3").Play();

        MenuNotificationManager.MenuNotificationType menuType = MenuNotificationManager.MenuNotificationType.MainMenu;

        GameObject currentOverlayGO = PYUIController.instance.GetCurrent(Constants.UI_LAYER_OVERLAY);
        PYUILayer uiLayer = PYUIController.instance.GetLayer(Constants.UI_LAYER_OVERLAY);

        // Opens the main menu fresh when the overlay layer is hidden or empty; otherwise it only
        // flips the layer's enabled state, whichever menu is on it, so pressing this while the
        // shop is showing hides the shop.
        if (!uiLayer.isEnabled || currentOverlayGO == null) 
        {
            // Clearing first drops whatever the hidden layer still holds before the main menu is
            // shown.
            PYUIController.instance.Clear(Constants.UI_LAYER_OVERLAY);
            MenuNotificationManager.instance.ShowMenu(menuType, false);
        } 
        else 
        {
            PYUIController.instance.ToggleEnabled(Constants.UI_LAYER_OVERLAY);
        }
    }

    void ShowOrToggle (MenuNotificationManager.MenuNotificationType type)
    {
        GameObject currentOverlayGO = PYUIController.instance.GetCurrent(Constants.UI_LAYER_OVERLAY);
        string goName     = MenuNotificationManager.instance.GetMenuPath(type);

        // Pressing the button of the menu already on the overlay toggles the layer, hiding or
        // reshowing it; any other menu is replaced. The match depends on the overlay object's name
        // equaling the path string GetMenuPath returns.
        if (currentOverlayGO != null && currentOverlayGO.name == goName)
        {
            PYUIController.instance.ToggleEnabled (Constants.UI_LAYER_OVERLAY);
        }
        else
        {
            PYUIController.instance.Clear (Constants.UI_LAYER_OVERLAY);
            MenuNotificationManager.instance.ShowMenu (type, false);
        }
    }

    public void AnimateCoinMenu(float amount)
    {
        // Stopping by name first restarts the pulse when changes come quickly, instead of running
        // two pulses over the same tweens; string-based StopCoroutine only stops coroutines
        // started by string, so both calls use the name.
        StopCoroutine ("AnimateCoinMenuHelper");
        StartCoroutine ("AnimateCoinMenuHelper");
    }

    public void AnimateGemMenu(float amount)
    {
        StopCoroutine ("AnimateGemMenuHelper");
        StartCoroutine ("AnimateGemMenuHelper");
    }

    /// <summary>
    /// Scales the coin and income label up for 0.2 s, then back to 1, and restores the income color:
    /// aqua while there is income, else the one saved in Start.
    /// </summary>
    IEnumerator AnimateCoinMenuHelper ()
    {
        // Each tween lasts 0.1 s while the wait is 0.2 s, so the enlarged state holds for about
        // 0.1 s before shrinking back.
        float dt = 0.1f;

        TweenScale.Begin(this.spriteCoin.gameObject, dt, Vector3.one * 1.15f).method = UITweener.Method.EaseOut;
        TweenScale.Begin(this.labelCPS.gameObject, dt, Vector3.one * 1.15f).method = UITweener.Method.EaseOut;

        // The income label flashes white for the duration of the pulse.
        TweenColor.Begin(this.labelCPS.gameObject, dt, Constants.UI_COLOR_WHITE).method = UITweener.Method.EaseOut;

        yield return new WaitForSeconds(0.2f);

        TweenScale.Begin(this.spriteCoin.gameObject, dt, Vector3.one * 1.0f).method = UITweener.Method.EaseIn;
        TweenScale.Begin(this.labelCPS.gameObject, dt, Vector3.one * 1.0f).method = UITweener.Method.EaseIn;

        TweenColor.Begin(this.labelCPS.gameObject, dt, (prevCPS > 0) ? Constants.UI_COLOR_AQUA : this.labelCashColor).method = UITweener.Method.EaseIn;

        yield return null;
    }

    /// <summary>
    /// Same pulse as the coin, on the gem icon and premium label, but it always restores the
    /// premium color saved in Start.
    /// </summary>
    IEnumerator AnimateGemMenuHelper ()
    {
        float dt = 0.1f;

        TweenScale.Begin(this.spriteGem.gameObject, dt, Vector3.one * 1.15f).method = UITweener.Method.EaseOut;
        TweenScale.Begin(this.labelPremium.gameObject, dt, Vector3.one * 1.15f).method = UITweener.Method.EaseOut;

        TweenColor.Begin(this.labelPremium.gameObject, dt, Constants.UI_COLOR_WHITE).method = UITweener.Method.EaseOut;

        yield return new WaitForSeconds(0.2f);

        TweenScale.Begin(this.spriteGem.gameObject, dt, Vector3.one * 1.0f).method = UITweener.Method.EaseIn;
        TweenScale.Begin(this.labelPremium.gameObject, dt, Vector3.one * 1.0f).method = UITweener.Method.EaseIn;

        TweenColor.Begin(this.labelPremium.gameObject, dt, this.labelPremiumColor).method = UITweener.Method.EaseIn;

        yield return null;
    }
}
