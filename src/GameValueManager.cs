/*
 * Holds the game's numeric tuning values and flags in one float dictionary keyed by GameValueType.
 * Load fills it from the "GameValues" CSV and marks those types as CSV-owned, then sets defaults
 * for the volumes and notifications. Save and Restore then move every other type to and from one
 * saved string dictionary. All writes go through SetValue, which stores a value and raises
 * OnValueChanged only when the value is new or different. GetValue returns 0 for a type with no
 * entry, and before loading it returns 0 and logs an error, so Load has to run before any reads.
 */
using System.Collections.Generic;
using UnityEngine;

public class GameValueManager : Manager<GameValueManager> {

    public delegate void delegateOnGameValueChanged(GameValueType type, float value);
    /// <summary>
    /// Raised from SetValue with the type and its new value, only after the dictionary already
    /// holds that value.
    /// </summary>
    public delegateOnGameValueChanged OnValueChanged;

    /// <summary>
    /// Types that came from the CSV. Save and Restore skip them, so their values come from the CSV
    /// on every Load and are never taken from saved data.
    /// </summary>
    private List<GameValueType> NonPersistantValues = new List<GameValueType>();
    /// <summary>
    /// Reset deletes these flags from the saved data, so a later Restore finds no entry for them
    /// and leaves the values Load set in place.
    /// </summary>
    private List<GameValueType> resetValues = new List<GameValueType>() {
        GameValueType.IS_COMIC_DISPLAYED,
        GameValueType.IS_VIPLOUNGE_UNLOCKED,
        GameValueType.IS_RESET_UNLOCKED
    };

    /// <summary>
    /// Member names are matched against CSV item text by Enum.Parse and used as save keys via
    /// ToString, so renaming a member breaks matching with existing CSV rows and saved data.
    /// </summary>
    public enum GameValueType {
        INIT_CASH,
        INIT_PREMIUM, 
        TIP_INTERVAL, 
        TIP_INTERVAL_IDLE, 
        EVENT_INTERVAL, 
        PROMO_INTERVAL, 
        EVENT_BASE_MULTIPLIER, 
        TPS_HIGH, 
        TPS_HIGH_TO_LOW, 
        TPS_AUTOTUNE_1, 
        TPS_AUTOTUNE_2, 
        TPS_AUTOTUNE_3, 
        TPS_AUTOTUNE_4, 
        COLLECTABLE_RARITY_INC, 
        COLLECTABLE_REPEAT_BONUS, 
        RATE_REWARD, 
        DAILY_GIFT_COST, 
        DIALOGUE_DELAY_BAND, 
        DIALOGUE_DELAY_AUDIENCE, 
        TIP_AUTOCOLLECT_DELAY, 
        EVENT_EXPIRE_DELAY, 
        FACEBOOK_REWARD, 
        FACEBOOK_INVITE_CAP,
        VIP_ENTER_AMOUNT,
        VIP_EXCHANGE_AMOUNT, 
        MINIGAME_INTERVAL,
        MINIGAME_EXPIRE,
        FACEBOOK_LIKE_REWARD,
        VIP_REQUIRED_LEVEL,
        VIP_TUTORIAL_REWARD,
        IS_AUTOTUNE_UNLOCKED,
        IS_AUTOTUNE_DISABLED, 
        IS_RATE_CLAIMED,
        LAST_RATED_VERSION,
        IS_FACEBOOK_CLAIMED,
        FACEBOOK_LIKE_TIMES_CANCELLED,
        MUSIC_VOLUME,
        SOUND_VOLUME,
        LEVELUP_DISPLAYED,
        TUTORIAL_TAP, 
        TUTORIAL_UPGRADE, 
        TUTORIAL_MERCH, 
        TUTORIAL_EVENT, 
        TUTORIAL_CAREER, 
        TUTORIAL_VIP, 
        TUTORIAL_RESET, 
        IS_COMIC_DISPLAYED, 
        IS_NOTIFICATION_ENABLED,
        IS_NOTIFICATION_PROMPTED,
        IS_OFFLINE_POPUP_DISPLAYED, 
        IS_LANGUAGE_SET, 
        IS_COMPENSATION_GIVEN,
        FACEBOOK_INVITES,
        DAILY_GIFTS_TODAY,
        IS_VIPLOUNGE_UNLOCKED,
        IS_LOGGEDIN_PLAY_SERVICES,
        IS_XMAS_EVENT_UNLOCKED,
        MERCH_OFFLINE_MIN_TIME,
        MERCH_OFFLINE_FACTOR,
        IS_RESET_UNLOCKED,
        RESET_PURCHASE_COST,
        RESET_LEVEL,
        RESET_EP_BASE,
        RESET_EP_LEVEL_FACTOR,
        RESET_EP_MERCH_FACTOR,
        RESET_COLLECTIBLE_LEVEL_MAX,
        RESET_COLLECTIBLE_TAP_BASE,
        RESET_COLLECTIBLE_MERCH_SALE_PRICE_BASE,
        RESET_COLLECTIBLE_MERCH_SALE_RATE_BASE,
        RESET_COLLECTIBLE_TAP_INC,
        RESET_COLLECTIBLE_MERCH_SALE_PRICE_INC,
        RESET_COLLECTIBLE_MERCH_SALE_RATE_INC,
        MERCH_STOCK_UPGRADE_COST,
        MERCH_STOCK_UPGRADE_VALUE,
        RESET_SALVAGE_COST,
        COMPENSATION_GEMS,
        COMPENSATION_EP,
        COMPENSATION_AT_DAYS,
        RESET_COLLECTIBLE_BONUS_TAP,
        RESET_COLLECTIBLE_BONUS_MPRICE,
        RESET_COLLECTIBLE_BONUS_MRATE,
        IS_DATA_RETRIEVED
    }



    [SerializeField]
    private Dictionary<GameValueType, float> dict = new Dictionary<GameValueType, float>();
    
    /// <summary>
    /// Read-modify-write through GetValue and SetValue. A stored 3 plus 2 sets 5 and notifies
    /// listeners. Before loading, GetValue gives 0, so the stored result is just the added amount.
    /// </summary>
    public void AddValue( GameValueType type, float value )
    {
        SetValue(type, GetValue(type) + value);
    }

    public float GetValue( GameValueType type )
    {
        if( !isLoaded )
        {
            Debug.LogError( "Load GameValueManager first!" );
            return 0;
        }

        if (!dict.ContainsKey(type)) {
            return 0;
        }

        return dict[type];
    }

    public void SetValue( GameValueType type, float value )
    {
        // Skips both the store and the event when the value is unchanged. The first write of a
        // type always stores and notifies, even when the value is 0.
        if (dict.ContainsKey(type) && dict[type] == value) {
            return;
        }
        dict[type] = value;
        if (OnValueChanged != null) {
            OnValueChanged(type, value);
        }
    }

    public override void Load() 
    {
        Dictionary<string, string>[] csv = Macro.ReadCSVFile( "GameValues" );
        foreach (Dictionary<string, string> currentValue in csv) {
            string key = currentValue[Constants.CSV_KEY_ITEM];
            // Enum.Parse throws on a name with no matching member, which stops Load partway
            // through the rows.
            GameValueType type = (GameValueType)System.Enum.Parse(typeof(GameValueType), key);
            
            float val;
            // A cell that fails to parse leaves val at 0, and that 0 is stored as the value.
            float.TryParse( currentValue[Constants.CSV_KEY_VALUE], out val );
            SetValue( type, val );
            NonPersistantValues.Add(type);
        }

        // These run after the CSV loop, so they override any CSV rows for the same types. They are
        // not added to NonPersistantValues, so Restore can replace them with saved values.
        SetValue( GameValueType.MUSIC_VOLUME, 1);
        SetValue( GameValueType.SOUND_VOLUME, 1);
        SetValue( GameValueType.IS_NOTIFICATION_ENABLED, 1);

        base.Load();
    }
    
    public override void Save() 
    {
        Dictionary<string, string> dictToSave = new Dictionary<string, string>();

        // Walks every enum member, so a type that was never set is saved as "0" through GetValue.
        foreach( GameValueType type in Macro.EnumArray<GameValueType>() )
        {
            if(NonPersistantValues.Contains(type)) continue;

            string key = type.ToString();
            dictToSave[key] = GetValue( type ).ToString();
        }

        ESHelper.SaveManagerValues( Constants.JSON_KEY_GAMEVALUES_ARRAY, dictToSave );
        base.Save();
    }
    
    public override void Restore()
    {
        Dictionary<string, string> dictToLoad = ESHelper.ReadManagerValues( Constants.JSON_KEY_GAMEVALUES_ARRAY );

        // NOTE : If data is null, the default value assigned in Load() will be used
        if( dictToLoad != null )
        {
            foreach( GameValueType type in Macro.EnumArray<GameValueType>() )
            {
                if(NonPersistantValues.Contains(type)) continue;

                string key = type.ToString();
                // A type with no saved entry keeps the value it got in Load.
                if( dictToLoad.ContainsKey( key ) )
                {
                    float val = 0;
                    float.TryParse( dictToLoad[key], out val );
                    
                    SetValue( type, val );
                }
            }
        }

        base.Restore();
    }

    public override void Reset() {
        // Works only on the saved data: the in-memory dictionary is not changed and base.Reset is
        // not called.
        Dictionary<string, string> data = ESHelper.ReadManagerValues( Constants.JSON_KEY_GAMEVALUES_ARRAY );
        foreach (GameValueType gvt in resetValues) {
            data.Remove(gvt.ToString());
        }
        ESHelper.SaveManagerValues( Constants.JSON_KEY_GAMEVALUES_ARRAY, data );
    }
}
