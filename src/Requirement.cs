/*
 * Tracks one goal's progress toward a numeric target and reports when the goal is met. The target
 * and the other parameters come from strings added through AddValue. Each raw string is kept next
 * to its parsed number, and the first number is the target. Setting type subscribes anonymous
 * handlers to events on game-wide singletons; depending on the type, those handlers add to
 * progress, assign it outright or call Complete directly. Every progress write goes through the
 * progress setter, which checks the target and fires OnComplete once, then OnProgressChanged.
 * After loading, PostLoad fills the info list and re-checks the goals that depend on current game
 * state rather than on counted events.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Requirement derives from Item. Completion state lives in the public fields isComplete and
/// _progress, so code that writes them directly skips the setter's guards, the completion check and
/// both events.
/// </summary>
public class Requirement : Item
{
    public delegate void delegateOnComplete(Requirement requirement);

    public delegate void delegateOnProgressChanged(Requirement requirement);

    /// <summary>
    /// Raised after each accepted progress write and when isProgressEnabled changes or is assigned
    /// for the first time. Reset and Complete do not raise it.
    /// </summary>
    public Requirement.delegateOnProgressChanged OnProgressChanged;

    /// <summary>
    /// Backing field for OnComplete. It is invoked only from Complete.
    /// </summary>
    private Requirement.delegateOnComplete _OnComplete;

    /// <summary>
    /// Once true, the progress setter drops writes and Complete does nothing, so the requirement
    /// stays finished until Reset clears it.
    /// </summary>
    public bool isComplete;

    [SerializeField]
    private bool _isProgressEnabled = true;

    /// <summary>
    /// Records whether isProgressEnabled has been assigned at least once, so the first assignment
    /// raises OnProgressChanged even when it repeats the stored value.
    /// </summary>
    private bool _isProgressEnabledSet;

    [SerializeField]
    private string _description;

    [SerializeField]
    private RequirementManager.RequirementType _type;

    /// <summary>
    /// Names filled in by UpdateInfo. Entry 0 is what CompareInfo matches incoming merchandise
    /// names against.
    /// </summary>
    [SerializeField]
    public List<string> info = new List<string>();

    /// <summary>
    /// Parsed numbers from AddValue. Entry 0 is the target read by value; later entries are
    /// type-specific, such as a 1-based merchandise index, a time limit or a game-value threshold.
    /// </summary>
    [SerializeField]
    private List<float> values = new List<float>();

    /// <summary>
    /// Raw strings in the same order as values. Entry 0 is read by valueString, which some types
    /// treat as a name rather than a number.
    /// </summary>
    [SerializeField]
    private List<string> valueStrings = new List<string>();

    [SerializeField]
    public float _progress;

    public bool doNotWipe;

    /// <summary>
    /// Assigning a handler re-runs the completion check. If progress already reaches the target,
    /// the new handler fires straight away, provided the requirement is enabled and not yet
    /// complete.
    /// </summary>
    public Requirement.delegateOnComplete OnComplete
    {
        get
        {
            return this._OnComplete;
        }
        set
        {
            this._OnComplete = value;
            this.updateProgress();
        }
    }

    public bool isProgressEnabled
    {
        get
        {
            return this._isProgressEnabled;
        }
        set
        {
            // A repeated value only gets past this check on the very first assignment.
            if (this._isProgressEnabled != value || !this._isProgressEnabledSet)
            {
                // Both fields are updated before the event is raised, so a handler that reads
                // isProgressEnabled sees the new state.
                this._isProgressEnabledSet = true;
                this._isProgressEnabled = value;
                if (this.OnProgressChanged != null)
                {
                    this.OnProgressChanged(this);
                }
            }
        }
    }

    public string description
    {
        get
        {
            // Passes 0 as the last argument, whereas progressString passes the amount still
            // needed.
            return Macro.DescriptionString(this._description, this, 0f);
        }
        set
        {
            this._description = value;
        }
    }

    public string progressString
    {
        get
        {
            // The last argument is the remaining amount: with a target of 10 and progress 3 it is
            // 7. It can be negative when an assigned progress overshoots the target, for example
            // TPS 15 against a target of 10 gives -5.
            return Macro.DescriptionString(this._description, this, this.value - this.progress);
        }
    }

    public RequirementManager.RequirementType type
    {
        get
        {
            return this._type;
        }
        set
        {
            // Order matters. UpdateType subscribes handlers and may set progress (REQ_LEVEL) or
            // complete at once (REQ_IAP_PURCHASED); updateProgress then tests whatever progress is
            // current against the target.
            this._type = value;
            this.UpdateType();
            this.updateProgress();
        }
    }

    public float value
    {
        get
        {
            float result;
            // With no values added, the target defaults to 1, so a single counted event completes
            // the requirement.
            if (this.values.Count > 0)
            {
                result = this.values[0];
            }
            else
            {
                result = 1f;
            }
            return result;
        }
    }

    public string valueString
    {
        get
        {
            // Empty when nothing has been added. Types that look up names by this string then
            // match nothing, and the Enum.Parse for REQ_GAMEVALUE in PostLoad throws on an empty
            // string.
            string result;
            if (this.valueStrings.Count > 0)
            {
                result = this.valueStrings[0];
            }
            else
            {
                result = string.Empty;
            }
            return result;
        }
    }

    /// <summary>
    /// Null or empty strings are ignored entirely, so values and valueStrings always stay the same
    /// length. For example, "25" stores 25 and "0.5" stores 1.
    /// </summary>
    public void AddValue(string value)
    {
        if (!string.IsNullOrEmpty(value))
        {
            // If parsing fails, parsed stays 0 and the clamp raises it to 1. So every stored value
            // is at least 1, and non-numeric entries such as type or item names count as 1. The
            // string is still kept.
            float parsed;
            float.TryParse(value, out parsed);
            parsed = Mathf.Clamp(parsed, 1f, float.MaxValue);
            this.valueStrings.Add(value);
            this.values.Add(parsed);
        }
    }

    public float progress
    {
        get
        {
            return this._progress;
        }
        set
        {
            // Writes are dropped while disabled or after completion, so subscribed handlers that
            // keep firing have no effect once the goal is met.
            if (!this.isProgressEnabled || this.isComplete)
            {
                return;
            }
            this._progress = value;
            // updateProgress may call Complete here, so for the write that reaches the target,
            // OnComplete runs before OnProgressChanged.
            this.updateProgress();
            if (this.OnProgressChanged != null)
            {
                this.OnProgressChanged(this);
            }
        }
    }

    private void updateProgress()
    {
        // The target is inclusive: with value 5, progress 5 completes the requirement.
        if (this.progress >= this.value)
        {
            this.Complete();
        }
    }

    /// <summary>
    /// Fires OnComplete at most once per completion. A disabled requirement cannot be completed,
    /// not even by a direct call from a handler.
    /// </summary>
    public void Complete()
    {
        if (!this.isComplete && this.isProgressEnabled)
        {
            // Set before the handler is invoked, so a handler that writes progress or calls
            // Complete again is ignored rather than firing a second time.
            this.isComplete = true;
            if (this.OnComplete != null)
            {
                this.OnComplete(this);
            }
        }
    }

    /// <summary>
    /// Writes the fields directly, so no event is raised and the completion check does not run.
    /// Handlers attached by UpdateType stay attached and resume counting from 0.
    /// </summary>
    public void Reset()
    {
        this._progress = 0f;
        this.isComplete = false;
    }

    /// <summary>
    /// UpdateInfo only fills an empty list, so clearing first forces the names to be chosen again.
    /// For the merchandise types without a fixed index, this may pick a different random item.
    /// </summary>
    public void ResetInfo()
    {
        this.info.Clear();
        this.UpdateInfo();
    }

    private void UpdateInfo()
    {
        // An already populated list, such as one restored with saved data, is left as it is.
        if (this.info.Count == 0)
        {
            switch (this.type)
            {
                case RequirementManager.RequirementType.REQ_UPGRADES_LEVEL:
                    // Stores the level to reach as text: at lesson level 4 with a target of 3,
                    // this is "7".
                    this.info.Add((Singleton<LessonManager>.instance.lessonLevel + this.value).ToString());
                    break;
                case RequirementManager.RequirementType.REQ_RESTOCK_MERCH:
                case RequirementManager.RequirementType.REQ_UPGRADES_MERCH_TO:
                case RequirementManager.RequirementType.REQ_STOCK_MERCH:
                case RequirementManager.RequirementType.REQ_UPGRADES_MERCH:
                    // A second value selects a fixed item by 1-based index, so values [5, 3] pick
                    // merchandiseList[2]. Without a second value, a random available item is
                    // chosen, and its name is what the upgrade, stock and restock handlers then
                    // compare against.
                    if (this.values.Count > 1)
                    {
                        int index = (int)this.values[1] - 1;
                        this.info.Add(Singleton<MerchandiseManager>.instance.merchandiseList[index].itemName);
                    }
                    else
                    {
                        this.info.Add(Singleton<MerchandiseManager>.instance.GetRandomAvailableMerchandise().itemName);
                    }
                    break;
                case RequirementManager.RequirementType.REQ_PURCHASE_NEXT_MERCH:
                    this.info.Add(Singleton<MerchandiseManager>.instance.nextMerchandise.itemName);
                    break;
                case RequirementManager.RequirementType.REQ_RESTOCK_HIGHEST_MERCH:
                case RequirementManager.RequirementType.REQ_UPGRADES_HIGHEST_MERCH:
                    {
                        // Falls back to the first list entry when no highest merchandise is
                        // reported.
                        Merchandise merchandise = Singleton<MerchandiseManager>.instance.highestMerchandise;
                        if (merchandise == null)
                        {
                            merchandise = Singleton<MerchandiseManager>.instance.merchandiseList[0];
                        }
                        this.info.Add(merchandise.itemName);
                        break;
                    }
            }
        }
    }

    public void PostLoad()
    {
        // Fills info first so the merchandise handlers have a name to match. It then re-checks the
        // types whose condition is a current state that may already hold after loading.
        this.UpdateInfo();
        switch (this.type)
        {
            case RequirementManager.RequirementType.REQ_LEVEL:
                {
                    // Completes when the current lesson level already meets the target, for
                    // example level 12 against a value of 10.
                    if (Singleton<LessonManager>.instance.lessonLevel >= this.value)
                    {
                        this.Complete();
                    }
                    break;
                }
            case RequirementManager.RequirementType.REQ_GAMEVALUE:
                {
                    // valueString must name a GameValueType member, because Enum.Parse throws on
                    // any other text.
                    float value = Singleton<GameValueManager>.instance.GetValue((GameValueManager.GameValueType)Enum.Parse(typeof(GameValueManager.GameValueType), this.valueString));
                    // With a second value, that value is the threshold: values [1, 3] complete at
                    // a game value of 3 or more. With only one value, any positive game value
                    // completes the requirement.
                    if (this.values.Count > 1)
                    {
                        if (value >= this.values[1])
                        {
                            this.Complete();
                        }
                    }
                    else
                    {
                        if (value > 0f)
                        {
                            this.Complete();
                        }
                    }
                    break;
                }
            case RequirementManager.RequirementType.REQ_RESET:
                // Assigns rather than adds, restoring progress from the all-time reset statistic
                // truncated to an int. The write still passes through the setter, so it can
                // complete the requirement.
                this.progress = (int)Singleton<StatisticsManager>.instance.GetValue(StatisticsManager.StatisticType.RESETS_ALLTIME);
                break;
            default:
                {
                    // Other types count events as they happen and have no current state to
                    // re-check here.
                    return;
                }
        }
    }

    /// <summary>
    /// Each case attaches anonymous delegates that capture this. No reference to them is kept, so
    /// they stay subscribed, and each further call adds another set. Counting handlers go through
    /// the progress setter, so they have no effect once the requirement completes or is disabled.
    /// </summary>
    private void UpdateType()
    {
        switch (this.type)
        {
            case RequirementManager.RequirementType.REQ_LEVEL:
                // Seeds progress with the current level so an already reached target completes at
                // once. Later level-ups replace the value instead of adding to it.
                this.progress = Singleton<LessonManager>.instance.lessonLevel;
                Singleton<LessonManager>.instance.OnLevelUp += delegate (float value)
                {
                    this.progress = Singleton<LessonManager>.instance.lessonLevel;
                };
                break;
            case RequirementManager.RequirementType.REQ_TAPS:
                Singleton<TapController>.instance.OnTap += delegate ()
                {
                    this.progress += 1f;
                };
                break;
            case RequirementManager.RequirementType.REQ_TIPS:
                Singleton<TapController>.instance.OnTipOpened += delegate ()
                {
                    this.progress += 1f;
                };
                break;
            case RequirementManager.RequirementType.REQ_PREMIUM:
                // OnCurrencyChanged reports signed amounts. This case and the next three split
                // them by currency and sign: the earned types count gains and the spent types
                // count losses. Mathf.Abs turns a spend of -50 into +50.
                Singleton<CurrencyManager>.instance.OnCurrencyChanged += delegate (CurrencyManager.CurrencyType c, double value)
                {
                    if (c == CurrencyManager.CurrencyType.PREMIUM && value > 0.0)
                    {
                        this.progress += Mathf.Abs((float)value);
                    }
                };
                break;
            case RequirementManager.RequirementType.REQ_PREMIUM_SPENT:
                Singleton<CurrencyManager>.instance.OnCurrencyChanged += delegate (CurrencyManager.CurrencyType c, double value)
                {
                    if (c == CurrencyManager.CurrencyType.PREMIUM && value < 0.0)
                    {
                        this.progress += Mathf.Abs((float)value);
                    }
                };
                break;
            case RequirementManager.RequirementType.REQ_CASH:
                Singleton<CurrencyManager>.instance.OnCurrencyChanged += delegate (CurrencyManager.CurrencyType c, double value)
                {
                    if (c == CurrencyManager.CurrencyType.CASH && value > 0.0)
                    {
                        this.progress += Mathf.Abs((float)value);
                    }
                };
                break;
            case RequirementManager.RequirementType.REQ_CASH_SPENT:
                Singleton<CurrencyManager>.instance.OnCurrencyChanged += delegate (CurrencyManager.CurrencyType c, double value)
                {
                    if (c == CurrencyManager.CurrencyType.CASH && value < 0.0)
                    {
                        this.progress += Mathf.Abs((float)value);
                    }
                };
                break;
            case RequirementManager.RequirementType.REQ_UNLOCK_BACKGROUND:
                // Each unlock case adds one for every unlocked player item of its own
                // PlayerItemType and ignores all other item types.
                Singleton<PlayerItemManager>.instance.OnPlayerItemUnlocked += delegate (PlayerItem value)
                {
                    if (value.type == PlayerItemManager.PlayerItemType.Background)
                    {
                        this.progress += 1f;
                    }
                };
                break;
            case RequirementManager.RequirementType.REQ_UNLOCK_COSTUME:
                Singleton<PlayerItemManager>.instance.OnPlayerItemUnlocked += delegate (PlayerItem value)
                {
                    if (value.type == PlayerItemManager.PlayerItemType.Costume)
                    {
                        this.progress += 1f;
                    }
                };
                break;
            case RequirementManager.RequirementType.REQ_UNLOCK_MIC:
                Singleton<PlayerItemManager>.instance.OnPlayerItemUnlocked += delegate (PlayerItem value)
                {
                    if (value.type == PlayerItemManager.PlayerItemType.Mic)
                    {
                        this.progress += 1f;
                    }
                };
                break;
            case RequirementManager.RequirementType.REQ_UNLOCK_SPEAKER:
                Singleton<PlayerItemManager>.instance.OnPlayerItemUnlocked += delegate (PlayerItem value)
                {
                    if (value.type == PlayerItemManager.PlayerItemType.Speaker)
                    {
                        this.progress += 1f;
                    }
                };
                break;
            case RequirementManager.RequirementType.REQ_UNLOCK_DRUMMER:
                Singleton<PlayerItemManager>.instance.OnPlayerItemUnlocked += delegate (PlayerItem value)
                {
                    if (value.type == PlayerItemManager.PlayerItemType.Drummer)
                    {
                        this.progress += 1f;
                    }
                };
                break;
            case RequirementManager.RequirementType.REQ_UNLOCK_KEYBOARDIST:
                Singleton<PlayerItemManager>.instance.OnPlayerItemUnlocked += delegate (PlayerItem value)
                {
                    if (value.type == PlayerItemManager.PlayerItemType.Keyboardist)
                    {
                        this.progress += 1f;
                    }
                };
                break;
            case RequirementManager.RequirementType.REQ_UNLOCK_GUITARIST:
                Singleton<PlayerItemManager>.instance.OnPlayerItemUnlocked += delegate (PlayerItem value)
                {
                    if (value.type == PlayerItemManager.PlayerItemType.Bassist)
                    {
                        this.progress += 1f;
                    }
                };
                break;
            case RequirementManager.RequirementType.REQ_UNLOCK_GUITAR:
                Singleton<PlayerItemManager>.instance.OnPlayerItemUnlocked += delegate (PlayerItem value)
                {
                    if (value.type == PlayerItemManager.PlayerItemType.Guitar)
                    {
                        this.progress += 1f;
                    }
                };
                break;
            case RequirementManager.RequirementType.REQ_UNLOCK_COLLECTABLE:
                // Any collectable unlock counts one, whichever collectable it is.
                Singleton<CollectableManager>.instance.OnCollectableUnlocked += delegate (Collectable value)
                {
                    this.progress += 1f;
                };
                break;
            case RequirementManager.RequirementType.REQ_UNLOCK_MERCH:
                // Any merchandise purchase counts one. REQ_PURCHASE_NEXT_MERCH below counts only
                // the item named in info.
                Singleton<MerchandiseManager>.instance.OnMerchPurchased += delegate (Merchandise value)
                {
                    this.progress += 1f;
                };
                break;
            case RequirementManager.RequirementType.REQ_GAME_EVENT_SPAWNED:
                // Counts every spawned game event except tips. The three cases that follow each
                // count a single event type.
                Singleton<GameEventController>.instance.OnGameEventSpawned += delegate (GameEvent value)
                {
                    if (value.type != GameEventManager.GameEventType.GETip)
                    {
                        this.progress += 1f;
                    }
                };
                break;
            case RequirementManager.RequirementType.REQ_EVENT_SPAWNED:
                Singleton<GameEventController>.instance.OnGameEventSpawned += delegate (GameEvent value)
                {
                    if (value.type == GameEventManager.GameEventType.GEEvent)
                    {
                        this.progress += 1f;
                    }
                };
                break;
            case RequirementManager.RequirementType.REQ_TIP_SPAWNED:
                Singleton<GameEventController>.instance.OnGameEventSpawned += delegate (GameEvent value)
                {
                    if (value.type == GameEventManager.GameEventType.GETip)
                    {
                        this.progress += 1f;
                    }
                };
                break;
            case RequirementManager.RequirementType.REQ_PROMO_SPAWNED:
                Singleton<GameEventController>.instance.OnGameEventSpawned += delegate (GameEvent value)
                {
                    if (value.type == GameEventManager.GameEventType.GEPromotion)
                    {
                        this.progress += 1f;
                    }
                };
                break;
            case RequirementManager.RequirementType.REQ_EVENT_RECEIVED:
                // Activating and skipping an event each count as receiving it.
                Singleton<GameEventManager>.instance.OnGameEventActivate += delegate (GameEvent ge, float m)
                {
                    if (ge.type == GameEventManager.GameEventType.GEEvent)
                    {
                        this.progress += 1f;
                    }
                };
                Singleton<GameEventManager>.instance.OnGameEventSkip += delegate (GameEvent ge)
                {
                    if (ge.type == GameEventManager.GameEventType.GEEvent)
                    {
                        this.progress += 1f;
                    }
                };
                break;
            case RequirementManager.RequirementType.REQ_GOOD_EVENT_RECEIVED:
                // Good and bad events are split on the sign of the bonus. Zero counts as good, and
                // the negated test in the next case also sends NaN to bad.
                Singleton<GameEventManager>.instance.OnGameEventActivate += delegate (GameEvent ge, float m)
                {
                    if (ge.type == GameEventManager.GameEventType.GEEvent)
                    {
                        if (ge.bonus.value >= 0f)
                        {
                            this.progress += 1f;
                        }
                    }
                };
                Singleton<GameEventManager>.instance.OnGameEventSkip += delegate (GameEvent ge)
                {
                    if (ge.type == GameEventManager.GameEventType.GEEvent)
                    {
                        if (ge.bonus.value >= 0f)
                        {
                            this.progress += 1f;
                        }
                    }
                };
                break;
            case RequirementManager.RequirementType.REQ_BAD_EVENT_RECEIVED:
                Singleton<GameEventManager>.instance.OnGameEventActivate += delegate (GameEvent ge, float m)
                {
                    if (ge.type == GameEventManager.GameEventType.GEEvent)
                    {
                        if (!(ge.bonus.value >= 0f))
                        {
                            this.progress += 1f;
                        }
                    }
                };
                Singleton<GameEventManager>.instance.OnGameEventSkip += delegate (GameEvent ge)
                {
                    if (ge.type == GameEventManager.GameEventType.GEEvent)
                    {
                        if (!(ge.bonus.value >= 0f))
                        {
                            this.progress += 1f;
                        }
                    }
                };
                break;
            case RequirementManager.RequirementType.REQ_TIP_RECEIVED:
                // Counts the same tap-controller signal as REQ_TIPS.
                Singleton<TapController>.instance.OnTipOpened += delegate ()
                {
                    this.progress += 1f;
                };
                break;
            case RequirementManager.RequirementType.REQ_PROMO_RECEIVED:
                Singleton<GameEventManager>.instance.OnGameEventActivate += delegate (GameEvent ge, float m)
                {
                    if (ge.type == GameEventManager.GameEventType.GEPromotion)
                    {
                        this.progress += 1f;
                    }
                };
                // Besides promotion activations, a positive change to IS_FACEBOOK_CLAIMED or
                // IS_RATE_CLAIMED also counts. All other game values are ignored.
                Singleton<GameValueManager>.instance.OnValueChanged += delegate (GameValueManager.GameValueType t, float v)
                {
                    if (v > 0f)
                    {
                        GameValueManager.GameValueType gameValueType = t;
                        if (gameValueType != GameValueManager.GameValueType.IS_FACEBOOK_CLAIMED)
                        {
                            if (gameValueType == GameValueManager.GameValueType.IS_RATE_CLAIMED)
                            {
                                this.progress += 1f;
                            }
                        }
                        else
                        {
                            this.progress += 1f;
                        }
                    }
                };
                break;
            case RequirementManager.RequirementType.REQ_ROCKING_MODE:
                Singleton<GameController>.instance.statusBar.boostBar.OnBoostStatusChanged += delegate (bool value)
                {
                    // Only a change to true counts, so each boost activation adds one and its end
                    // adds nothing.
                    if (value)
                    {
                        this.progress += 1f;
                    }
                };
                break;
            case RequirementManager.RequirementType.REQ_UPGRADES_LEVEL:
                Singleton<LessonManager>.instance.OnLevelUp += delegate (float value)
                {
                    // Adds one per level-up regardless of the level reported. The target text that
                    // UpdateInfo stores in info is not consulted here.
                    this.progress += 1f;
                };
                break;
            case RequirementManager.RequirementType.REQ_STOCK_MERCH:
                Singleton<MerchandiseManager>.instance.OnMerchAdvertised += delegate (Merchandise value)
                {
                    // Matches by item name against info[0]. If info is empty, CompareInfo returns
                    // false and nothing is counted.
                    if (this.CompareInfo(0, value.itemName))
                    {
                        this.progress += 1f;
                    }
                };
                break;
            case RequirementManager.RequirementType.REQ_STOCK_MERCH_ALL:
                Singleton<MerchandiseManager>.instance.OnGlobalStockPurchased += delegate (int value)
                {
                    // Assigns the reported global stock count instead of adding to it.
                    this.progress = value;
                };
                break;
            case RequirementManager.RequirementType.REQ_UPGRADES_MERCH:
                Singleton<MerchandiseManager>.instance.OnMerchUpgraded += delegate (Merchandise value, int times)
                {
                    if (this.CompareInfo(0, value.itemName))
                    {
                        // Adds the number of upgrades applied in one event, so 5 upgrades bought
                        // at once count 5.
                        this.progress += times;
                    }
                };
                break;
            case RequirementManager.RequirementType.REQ_UPGRADES_MERCH_TO:
                Singleton<MerchandiseManager>.instance.OnMerchUpgraded += delegate (Merchandise value, int times)
                {
                    if (this.CompareInfo(0, value.itemName))
                    {
                        // Tracks the item's level as upgradeLevel + 1: an upgradeLevel of 4 gives
                        // progress 5, which meets a target of 5.
                        this.progress = value.upgradeLevel + 1;
                    }
                };
                break;
            case RequirementManager.RequirementType.REQ_UPGRADES_HIGHEST_MERCH:
                Singleton<MerchandiseManager>.instance.OnMerchUpgraded += delegate (Merchandise value, int times)
                {
                    if (this.CompareInfo(0, value.itemName))
                    {
                        this.progress += times;
                    }
                };
                break;
            case RequirementManager.RequirementType.REQ_PURCHASE_NEXT_MERCH:
                Singleton<MerchandiseManager>.instance.OnMerchPurchased += delegate (Merchandise value)
                {
                    if (this.CompareInfo(0, value.itemName))
                    {
                        this.progress += 1f;
                    }
                };
                break;
            case RequirementManager.RequirementType.REQ_POPUP_PRESSED:
            case RequirementManager.RequirementType.REQ_MENU_PRESSED:
                Singleton<PYUIController>.instance.OnShow += delegate (PYUIObject obj)
                {
                    // GetType().ToString() yields the full type name, including any namespace, and
                    // valueString must match it exactly. A match completes directly without
                    // touching progress.
                    if (obj.GetType().ToString() == this.valueString)
                    {
                        this.Complete();
                    }
                };
                break;
            case RequirementManager.RequirementType.REQ_STARPOWER:
                Singleton<StarPowerManager>.instance.OnStarPowerComplete += delegate (StarPower value)
                {
                    this.progress += 1f;
                };
                break;
            case RequirementManager.RequirementType.REQ_TPS:
                Singleton<StatisticsManager>.instance.OnStatChanged += delegate (StatisticsManager.StatisticType stat, double value)
                {
                    if (stat == StatisticsManager.StatisticType.HIGHEST_TPS_ALLTIME)
                    {
                        // Progress follows the all-time highest TPS statistic. Other statistics
                        // are ignored.
                        this.progress = (float)value;
                    }
                };
                break;
            case RequirementManager.RequirementType.REQ_FULL_BAND:
                Singleton<TapController>.instance.OnTap += delegate ()
                {
                    // The condition is tested only on taps, so the requirement completes on the
                    // first tap made while the band is full.
                    if (Singleton<PlayerManager>.instance.isFullBand)
                    {
                        this.Complete();
                    }
                };
                break;
            case RequirementManager.RequirementType.REQ_FULL_BAND_IN_BG:
                Singleton<TapController>.instance.OnTap += delegate ()
                {
                    if (Singleton<PlayerManager>.instance.isFullBand)
                    {
                        // The target value is compared as the background index, so value 3
                        // requires backgroundIndex 3.
                        if (Singleton<BackgroundManager>.instance.currentBackground.backgroundIndex == this.value)
                        {
                            this.Complete();
                        }
                    }
                };
                break;
            case RequirementManager.RequirementType.REQ_NO_BAND:
                Singleton<TapController>.instance.OnTap += delegate ()
                {
                    // Like the full-band case, this completes only on a tap made while the
                    // condition holds.
                    if (Singleton<PlayerManager>.instance.isNoBand)
                    {
                        this.Complete();
                    }
                };
                break;
            case RequirementManager.RequirementType.REQ_NO_BAND_IN_BG:
                Singleton<TapController>.instance.OnTap += delegate ()
                {
                    if (Singleton<PlayerManager>.instance.isNoBand)
                    {
                        if (Singleton<BackgroundManager>.instance.currentBackground.backgroundIndex == this.value)
                        {
                            this.Complete();
                        }
                    }
                };
                break;
            case RequirementManager.RequirementType.REQ_ALL_MERCH_LEVEL:
                Singleton<MerchandiseManager>.instance.OnMerchUpgraded += delegate (Merchandise item, int times)
                {
                    // Recomputed from the manager's total on both upgrades and purchases, so
                    // progress reflects the absolute sum rather than a count of events.
                    this.progress = Singleton<MerchandiseManager>.instance.TotalMerchandiseLevels;
                };
                Singleton<MerchandiseManager>.instance.OnMerchPurchased += delegate (Merchandise item)
                {
                    this.progress = Singleton<MerchandiseManager>.instance.TotalMerchandiseLevels;
                };
                break;
            case RequirementManager.RequirementType.REQ_LEVEL_IN_SECONDS:
                Singleton<LessonManager>.instance.OnLevelUp += delegate (float level)
                {
                    // A second value is needed as the time limit; with only one value, values[1]
                    // throws when a level-up arrives. A level-up after the REALTIME statistic has
                    // reached the limit leaves progress unchanged.
                    if (Singleton<StatisticsManager>.instance.GetValue(StatisticsManager.StatisticType.REALTIME) < this.values[1])
                    {
                        this.progress = level;
                    }
                };
                break;
            case RequirementManager.RequirementType.REQ_LIST_MERCH_LEVEL:
                Singleton<MerchandiseManager>.instance.OnMerchUpgraded += delegate (Merchandise item, int times)
                {
                    bool allAtLevel = true;
                    // values[0] is the target level and each later entry is a 1-based merchandise
                    // index. Values [10, 2, 5] require merchandiseList[1] and merchandiseList[4]
                    // to have upgradeLevel + 1 of at least 10. Null entries are skipped, and with
                    // no indices the first upgrade completes the requirement.
                    for (int i = 1; i < this.values.Count; i++)
                    {
                        int index = (int)this.values[i];
                        Merchandise merchandise = Singleton<MerchandiseManager>.instance.merchandiseList[index - 1];
                        if (merchandise != null && merchandise.upgradeLevel + 1f < this.value)
                        {
                            allAtLevel = false;
                            break;
                        }
                    }
                    if (allAtLevel)
                    {
                        this.Complete();
                    }
                };
                break;
            case RequirementManager.RequirementType.REQ_IAP_PURCHASED:
                {
                    // Checks the current purchase state once at subscription. It then completes on
                    // any later purchase whose itemName equals valueString.
                    IAPItem item = Singleton<IAPManager>.instance.GetItem(this.valueString);
                    bool isPurchased = item.isPurchased;
                    if (isPurchased)
                    {
                        this.Complete();
                    }
                    Singleton<IAPManager>.instance.OnPurchase += delegate (IAPItem iap)
                    {
                        bool flag = iap.itemName == this.valueString;
                        if (flag)
                        {
                            this.Complete();
                        }
                    };
                    break;
                }
            case RequirementManager.RequirementType.REQ_GAMEVALUE:
                Singleton<GameValueManager>.instance.OnValueChanged += delegate (GameValueManager.GameValueType gameValueType, float value)
                {
                    // Uses the same threshold rule as PostLoad, but the incoming type is matched
                    // by its name string instead of being parsed.
                    if (gameValueType.ToString() == this.valueString)
                    {
                        if (this.values.Count > 1)
                        {
                            if (value >= this.values[1])
                            {
                                this.Complete();
                            }
                        }
                        else
                        {
                            if (value > 0f)
                            {
                                this.Complete();
                            }
                        }
                    }
                };
                break;
            case RequirementManager.RequirementType.REQ_RESTOCK_MERCH:
                // Counts restocks of the item named in info[0] only. The highest-merchandise case
                // below works the same way with the name UpdateInfo chose for it.
                Singleton<MerchandiseManager>.instance.OnMerchRestocked += delegate (Merchandise merch)
                {
                    if (this.CompareInfo(0, merch.itemName))
                    {
                        this.progress += 1f;
                    }
                };
                break;
            case RequirementManager.RequirementType.REQ_RESTOCK_HIGHEST_MERCH:
                Singleton<MerchandiseManager>.instance.OnMerchRestocked += delegate (Merchandise merch)
                {
                    if (this.CompareInfo(0, merch.itemName))
                    {
                        this.progress += 1f;
                    }
                };
                break;
            case RequirementManager.RequirementType.REQ_RESET:
                // Assigns the all-time reset statistic truncated to an int, the same value that
                // PostLoad restores.
                Singleton<StatisticsManager>.instance.OnStatChanged += delegate (StatisticsManager.StatisticType t, double v)
                {
                    if (t == StatisticsManager.StatisticType.RESETS_ALLTIME)
                    {
                        this.progress = (int)v;
                    }
                };
                break;
        }
    }

    /// <summary>
    /// Returns false when infoIndex is past the end of info, so the handlers need no bounds check
    /// of their own. The comparison is ordinal string equality.
    /// </summary>
    private bool CompareInfo(int infoIndex, string infoValue)
    {
        bool result;
        if (infoIndex < this.info.Count)
        {
            result = (this.info[infoIndex] == infoValue);
        }
        else
        {
            result = false;
        }
        return result;
    }
}
