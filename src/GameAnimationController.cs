/*
 * Spawns currency fly-to animations, coin blasts, floating cash amounts, particles and spine
 * effects, and tells callers when a fly-to or blast ends through the returned PYAnimation. The
 * public Display methods choose a sound, a prefab, a start point and a destination, then pass them
 * to the private DisplayCurrencyAnimation overload. That overload creates a CoinAnimation and
 * flies it to a target object. Targets come from currencyTargets, which Initialize fills, so until
 * Initialize runs GetTarget can only return the status bar's menu button. The completion lambdas
 * read anim.onFinish when the animation ends, so a caller can set it on the returned object after
 * the call returns.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class GameAnimationController : Singleton<GameAnimationController> {
    /// <summary>
    /// Maps each currency to its candidate UI destinations in priority order. GetTarget uses the
    /// first one that still exists and is active in the hierarchy.
    /// </summary>
    Dictionary<CurrencyManager.CurrencyType, List<GameObject>> currencyTargets = new Dictionary<CurrencyManager.CurrencyType, List<GameObject>>();

    /// <summary>
    /// Scans the type's list in order and returns the first live object. If none is live, or the
    /// type has no entry, it returns the status bar's "btn_menu". For example, for VIPPASS with the
    /// result popup hidden and the lounge overlay shown, the lounge overlay's sprite is returned.
    /// </summary>
    public GameObject GetTarget(CurrencyManager.CurrencyType type) {
        if (currencyTargets.ContainsKey(type)) {
            foreach(GameObject obj in currencyTargets[type]) {
                if (obj != null && obj.activeInHierarchy) {
                    return obj;
                }
            }
        }
        // Default
        return PYUIController.instance.Get<UI_status_bar>().GetObject("btn_menu");
    }

    /// <summary>
    /// Gives every currency type an empty list first, so each key exists even for currencies
    /// without targets. Calling this again rebuilds the lists instead of appending duplicates. The
    /// order of the Add calls below sets the priority within each currency.
    /// </summary>
    public void Initialize() {
        foreach(CurrencyManager.CurrencyType c in Macro.EnumArray<CurrencyManager.CurrencyType>()) {
            currencyTargets[c] = new List<GameObject>();
        }
        currencyTargets[CurrencyManager.CurrencyType.VIPPASS].Add(PYUIController.instance.Get<MinigameResultPopUp>().spriteVIPPass.gameObject);
        currencyTargets[CurrencyManager.CurrencyType.VIPPASS].Add(PYUIController.instance.Get<VipLoungeOverlay>().spriteVIPPass.gameObject);
        // CASH takes its target from GameController's statusBar, not through PYUIController like
        // the other currencies.
        currencyTargets[CurrencyManager.CurrencyType.CASH].Add(GameController.instance.statusBar.GetObject("cmp_coin"));
        currencyTargets[CurrencyManager.CurrencyType.PREMIUM].Add(PYUIController.instance.Get<UI_status_bar>().GetObject("cmp_diamond"));
        currencyTargets[CurrencyManager.CurrencyType.PREMIUM].Add(PYUIController.instance.Get<UI_pull_up>().GetObject("tab_shop"));
        currencyTargets[CurrencyManager.CurrencyType.RESET].Add(PYUIController.instance.Get<UI_retire>().GetObject("cmp_retire_box"));
        currencyTargets[CurrencyManager.CurrencyType.RESET].Add(PYUIController.instance.Get<UI_pull_up>().GetObject("tab_retire"));
    }

    #region Public Animation

    public PYAnimation DisplayTapCoinAnimation(double amount) {
        PYAudioPlayer collect = Singleton<PYAudioController>.instance.GetSoundEffect("event_coin_collecting_3");
        // Randomizes volume into 0.37–0.52 and pitch into 0.98–1.02, so repeated taps sound
        // slightly different.
        collect.baseVolume = 0.5f + UnityEngine.Random.Range(-0.13f, 0.02f);
        collect.source.pitch = 1f + UnityEngine.Random.Range(-0.02f, 0.02f);
        collect.Play();
        // Coins start at coinAnimationRoot and use the AnimationMG layer instead of the default
        // AnimationFG.
        return DisplayCurrencyAnimation(CurrencyManager.CurrencyType.CASH, amount, GameController.instance.coinAnimationRoot.position, "CurrencyAnimation", PYGameLayerController.PYGameLayerType.AnimationMG);
    }

    public PYAnimation DisplayMerchCoinAnimation(double amount) {
        return DisplayCurrencyAnimation(CurrencyManager.CurrencyType.CASH, amount, GameController.instance.coinAnimationMerchRoot.position, "CurrencyAnimation", PYGameLayerController.PYGameLayerType.AnimationMG);
    }

    /// <summary>
    /// A default worldPosition is the zero vector, which the core overload treats as "start at
    /// coinBurstRoot". A burst that really starts at world origin cannot be requested.
    /// </summary>
    public PYAnimation DisplayPremiumAnimation(double amount, Vector3 worldPosition = default(Vector3)) {
        Singleton<PYAudioController>.instance.GetSoundEffect("diamond_receive_sound_2").Play();
        return DisplayCurrencyAnimation(CurrencyManager.CurrencyType.PREMIUM, amount, worldPosition);
    }
    public PYAnimation DisplayVIPPassAnimation(double amount, Vector3 worldPosition = default(Vector3)) {
        return DisplayCurrencyAnimation(CurrencyManager.CurrencyType.VIPPASS, amount, worldPosition, "VIPPassAnimation");
    }
    /// <summary>
    /// Skips GetTarget and always flies to the seasonal panel's open button, showing the sprite for
    /// currency c.
    /// </summary>
    public PYAnimation DisplayXmasCurrencyAnimation(CurrencyManager.CurrencyType c, double amount, Vector3 worldPosition = default(Vector3)) {
        return DisplayCurrencyAnimation(amount, worldPosition, SeasonalController.instance.xmasPanel.buttonOpen.gameObject, Singleton<CurrencyManager>.instance.GetCurrencyString(c), "XMASCurrencyAnimation");
    }

    // Core
    public PYAnimation DisplayCurrencyAnimation(CurrencyManager.CurrencyType type, double amount, Vector3 worldPosition = default(Vector3), string prefabName = "CurrencyAnimation", PYGameLayerController.PYGameLayerType mask = PYGameLayerController.PYGameLayerType.AnimationFG) {
        return DisplayCurrencyAnimation(amount, worldPosition, GetTarget(type), Singleton<CurrencyManager>.instance.GetCurrencyString(type), prefabName, mask);
    }

    /// <summary>
    /// Instantiates "Animation/Game/" plus prefabName, puts it on the mask layer, and places it. It
    /// then animates toward the target converted into the coin's local space, or to its own local
    /// position when there is no target. On completion the target bounces to 1.3x and back over
    /// 0.3s, then onFinish fires. The PYAnimation is returned right away, before the animation
    /// finishes.
    /// </summary>
    PYAnimation DisplayCurrencyAnimation(double amount, Vector3 worldPosition = default(Vector3), GameObject animateToObject = null, string spriteName = null, string prefabName = "CurrencyAnimation", PYGameLayerController.PYGameLayerType mask = PYGameLayerController.PYGameLayerType.AnimationFG) {
        PYAnimation anim = new PYAnimation();
        CoinAnimation coin = Macro.InstantiatePrefab("Animation/Game/" + prefabName).GetComponent<CoinAnimation>();
        PYGameLayerController.instance.SetGameObjectToLayer(coin.gameObject, mask);
        coin.transform.position = (worldPosition == default(Vector3)) ? GameController.instance.coinBurstRoot.position : worldPosition;
        coin.amount = amount;
        // A null spriteName keeps whatever sprite the prefab already has.
        if(spriteName != null) {
            coin.spriteName = spriteName;
        }
        coin.Animate(animateToObject == null ? coin.transform.localPosition : Macro.WorldToLocalPosition(coin.gameObject, animateToObject.transform.position), () => {
            if (animateToObject != null) {
                SingletonPersistant<PYAnimationFramework>.instance.Bounce(animateToObject, 0.3f, Vector3.one * 1.3f, Vector3.one);
            }
            if (anim.onFinish != null) {
                anim.onFinish();
            }
        });
        return anim;
    }

    /// <summary>
    /// Plays a particle (defaulting to "collect_coin_particle" when prefabName is null or empty), a
    /// sound and a floating amount on AnimationFG. It reports completion after a fixed 0.5s,
    /// however long the particle runs.
    /// </summary>
    public PYAnimation DisplayCoinBlast(double amount, Vector3 worldPosition = default(Vector3), string prefabName = null) {
        PYAnimation anim = new PYAnimation();
        // particle
        DisplayParticleAtWorldPosition(!string.IsNullOrEmpty(prefabName) ? prefabName : "collect_coin_particle", worldPosition);
        // sfx
        Singleton<PYAudioController>.instance.GetSoundEffect("event_coin_blast_5").Play();
        // amount
        DisplayCashAmountAnimation(amount, worldPosition, PYGameLayerController.PYGameLayerType.AnimationFG);
        // return anim
        StartCoroutine(DisplayCoinBlastHelper(() => {
            if (anim.onFinish != null) {
                anim.onFinish();
            }
        }));
        return anim;
    }

    /// <summary>
    /// Uses the same random volume and pitch spread as the tap coin, then flies the tip itself to
    /// the CASH target.
    /// </summary>
    public PYAnimation DisplayTipCoinAnimation(double amount, TipObject tip) {
        PYAudioPlayer tap = Singleton<PYAudioController>.instance.GetSoundEffect("event_coin_flipping_3");
        tap.baseVolume = 0.5f + UnityEngine.Random.Range(-0.13f, 0.02f);
        tap.source.pitch = 1f + UnityEngine.Random.Range(-0.02f, 0.02f);
        tap.Play();
        return DisplayTipAnimationHelper(amount, tip, GetTarget(CurrencyManager.CurrencyType.CASH));
    }

    public PYAnimation DisplayTipPremiumAnimation(double amount, TipObject tip) {
        Singleton<PYAudioController>.instance.GetSoundEffect("diamond_receive_sound_2").Play();
        return DisplayTipAnimationHelper(amount, tip, GetTarget(CurrencyManager.CurrencyType.PREMIUM));
    }

    /// <summary>
    /// Converts through the camera that renders this controller's layer into screen space, then
    /// uses the screen-position variant. Returns the spawned particle, or null.
    /// </summary>
    public GameObject DisplayParticleAtWorldPosition(string name, Vector3 worldPosition) {
        return DisplayParticleAtScreenPosition(name, NGUITools.FindCameraForLayer(gameObject.layer).WorldToScreenPoint(worldPosition));
    }

    /// <summary>
    /// Instantiates from "Animation/Spine/", parents it under spineEffectsRoot and resets its scale
    /// to one. It calls Show when a SpineEffect is present, and runs the named animation through
    /// SpineController only when one is given.
    /// </summary>
    public GameObject DisplaySpineEffectAtWorldPosition(string name, Vector3 worldPosition, string animation = null) {
        GameObject result = Macro.InstantiatePrefab("Animation/Spine/" + name);
        if(result != null) {
            result.transform.localPosition = Macro.WorldToLocalPosition(result, worldPosition);
            result.transform.SetParent(GameController.instance.spineEffectsRoot.transform);
            result.transform.localScale = Vector3.one;
        }
        SpineEffect spine = null;
        if ((spine = result.GetComponent<SpineEffect>()) != null) {
            spine.Show();
        }
        if (!string.IsNullOrEmpty(animation)) {
            result.GetComponent<SpineController>().RunAnimation(animation);
        }
        return result;
    }

    /// <summary>
    /// Blinks over 0.3s from green to colorFinal. A default colorFinal (all-zero) is replaced with
    /// white.
    /// </summary>
    public void AnimateLevelUp(GameObject obj, Color colorFinal = default(Color)) {
        SingletonPersistant<PYAnimationFramework>.instance.Blink(obj, 0.3f, Vector3.one, Constants.UI_COLOR_GREEN, colorFinal == default(Color) ? Constants.UI_COLOR_WHITE : colorFinal);
    }

    public void AnimateLevelUpWithSpine(GameObject obj) {
        SingletonPersistant<PYAnimationFramework>.instance.Blink(obj, 0.3f, Vector3.one, Constants.UI_COLOR_LIGHT_BLUE, Constants.UI_COLOR_WHITE);
        // Also plays "LevelUpAnimation" at the object's world position, running its "level_up"
        // animation.
        DisplaySpineEffectAtWorldPosition("LevelUpAnimation", obj.transform.position, "level_up");
    }

    #endregion

    #region Main

    /// <summary>
    /// Shows the amount at the tip on the default AnimationMG layer, then moves the tip over 0.2s.
    /// The tip's destination is converted using the target's layer. After the bounce and onFinish
    /// the tip is deactivated, not destroyed.
    /// </summary>
    PYAnimation DisplayTipAnimationHelper(double amount, TipObject tip, GameObject animateToObject = null) {
        DisplayCashAmountAnimation(amount, tip.transform.position);
        PYAnimation anim = new PYAnimation();
        tip.Animate(0.2f, animateToObject == null ? tip.transform.localPosition : Macro.WorldToLocalPosition(tip.gameObject, animateToObject.transform.position, animateToObject.layer), () => {
            if (animateToObject != null) {
                SingletonPersistant<PYAnimationFramework>.instance.Bounce(animateToObject, 0.3f, Vector3.one * 1.3f, Vector3.one);
            }
            if (anim.onFinish != null) {
                anim.onFinish();
            }
            tip.gameObject.SetActive(false);
        });
        return anim;
    }

    /// <summary>
    /// A fixed 0.5s wait on this component's coroutine runner stands in for the blast's length.
    /// </summary>
    IEnumerator DisplayCoinBlastHelper(Action onFinish) {
        yield return new WaitForSeconds(0.5f);
        if (onFinish != null) {
            onFinish();
        }
    }

    /// <summary>
    /// Spawns a CashAmountAnimation at the world position on the given layer, then starts it. The
    /// default mask is AnimationMG, not the AnimationFG used by coin animations.
    /// </summary>
    void DisplayCashAmountAnimation(double amount, Vector3 worldPosition, PYGameLayerController.PYGameLayerType mask = PYGameLayerController.PYGameLayerType.AnimationMG) {
        CashAmountAnimation anim = Macro.InstantiatePrefab("Animation/Game/CashAmountAnimation").GetComponent<CashAmountAnimation>();
        PYGameLayerController.instance.SetGameObjectToLayer(anim.gameObject, mask);
        anim.transform.position = worldPosition;
        anim.amount = amount;
        anim.Animate();
    }

    GameObject DisplayParticleAtScreenPosition(string name, Vector3 screenPosition) {
        // Particles are parented under the AnimationFG layer's object, whatever layer the caller
        // is on.
        GameObject result = Macro.InstantiatePrefab("Animation/Particle/" + name, PYGameLayerController.instance.GetLayer(PYGameLayerController.PYGameLayerType.AnimationFG).gameObject);
        if (result != null) {
            result.transform.localPosition = Macro.ScreenToLocalPosition(result.gameObject, screenPosition);
            Vector3 pos = result.transform.localPosition;
            // Fixes local z at -1 whatever the screen conversion produced.
            pos.z = -1;
            result.transform.localPosition = pos;
        }
        return result;
    }
    #endregion
}
