/*
 * Wraps FUFlurryManager in a lazily created singleton and turns game actions into named analytics
 * events, each with at most two string parameters built by MakeDictionary. Enum members are logged
 * through ToString, so their spelling is the exact event or value name sent, and renaming one
 * changes the reported data. Level events are filtered against a fixed list, while the other Log
 * methods always send.
 */
using System;
using System.Collections.Generic;
using System.Linq;

public class MISARENFlurryManager {

    /// <summary>
    /// Member names double as event names, so Button_Music is logged as "Button_Music".
    /// </summary>
    public enum ButtonEvent {
        Button_Money_Bar,
        Button_Collections,
        Button_Career_Goals,
        Button_Facebook,
        Button_Leaderboard,
        Button_Achievement,
        Button_Rate_Us,
        Button_Store,
        Button_Upgrade,
        Button_Costume_N_Guitar,
        Button_Pa_System,
        Button_Band,
        Button_Location,
        Button_Daily_Gift,
        Button_Music,
        Button_Sound_Effect,
        Button_Lanuage,
        Button_Stats,
        Button_Merchandise,
        Button_Reset
    }

    public enum EventAction {
        Accept,
        SkipByAd,
        SkipByGem,
        DoubleByGem,
        DoubleByAd
    }
    public enum PromoAction {
        Accept,
        Skip
    }

    private static MISARENFlurryManager _instance;

    private FUFlurryManager flurry;

    /// <summary>
    /// Only these levels produce a Reached_Level event: level 13 logs "Reached_Level_13", while
    /// level 12 logs nothing.
    /// </summary>
    private int[] levelRange = { 5, 10, 13, 15, 20, 25, 30, 35, 40, 45, 50 };

    private MISARENFlurryManager() {
        // The underlying logger is fetched once here and reused for every call on this instance.
        flurry = FUFlurryManager.Instance;
    }

    public static MISARENFlurryManager Instance {
        get {
            // The instance is created on first access and then kept in the static field, which
            // nothing here resets.
            if (_instance == null) {
                _instance = new MISARENFlurryManager();
            }
            return _instance;
        }
    }

    public void TryLogLevelReachEvent(int lv, int inGameLength, int realTimeLength) {
        if (levelRange.Contains(lv)) {

            Dictionary<string, string> dictionary = MakeDictionary("in_game_length", inGameLength.ToString(), "real_time_length", realTimeLength.ToString());
            // The level number is embedded in the event name rather than sent as a parameter.
            flurry.LogEvent(string.Format("Reached_Level_{0}", lv), dictionary);
        }
    }
    public void LogUnlockAllMerchEvent(int inGameLength, int realTimeLength) {
        Dictionary<string, string> dictionary = MakeDictionary("in_game_length", inGameLength.ToString(), "real_time_length", realTimeLength.ToString());
        flurry.LogEvent("Unlock_All_Merch", dictionary);
    }

    public void LogTipEvent(string tipType) {
        Dictionary<string, string> dictionary = MakeDictionary("tip_type", tipType);
        flurry.LogEvent("Activation_Tip", dictionary);
    }

    public void LogPromoEvent(string promo_type, PromoAction promoAction) {
        Dictionary<string, string> dictionary = MakeDictionary("promo_type", promo_type, "user_action_promo", promoAction.ToString());
        flurry.LogEvent("Activation_Promo", dictionary);
    }

    public void LogEventEvent(string event_type, EventAction eventAction) {
        Dictionary<string, string> dictionary = MakeDictionary("event_type", event_type, "user_action_event", eventAction.ToString());
        flurry.LogEvent("Activation_Event", dictionary);
    }
    public void LogButtonPressEvent(string buttonEvent) {
        // The caller's string is the event name itself, sent with no parameters.
        flurry.LogEvent(buttonEvent, null);
    }
    public void LogButtonMusicEvent(float percentage) {
        // "N1" keeps one decimal and follows the current culture, so 0.456 becomes "0.5" and
        // 1234.5 becomes "1,234.5" under an English culture.
        Dictionary<string, string> dictionary = MakeDictionary("percentage", percentage.ToString("N1"));
        flurry.LogEvent(ButtonEvent.Button_Music.ToString(), dictionary);
    }
    public void LogButtonSoundEffectEvent(float percentage) {
        Dictionary<string, string> dictionary = MakeDictionary("percentage", percentage.ToString("N1"));
        flurry.LogEvent(ButtonEvent.Button_Sound_Effect.ToString(), dictionary);
    }
    public void LogButtonLanuageEvent(string lanuage) {
        Dictionary<string, string> dictionary = MakeDictionary("lanuage_code", lanuage);
        flurry.LogEvent(ButtonEvent.Button_Lanuage.ToString(), dictionary);
    }
    public void LogButtonResetEvent(string times) {
        Dictionary<string, string> dictionary = MakeDictionary("reset_times", times);
        flurry.LogEvent(ButtonEvent.Button_Reset.ToString(), dictionary);
    }
    public void LogSelectionEvent(string key, string current, string owned) {
        // Both values go into one parameter, so current "3" and owned "7" give "3 : 7".
        Dictionary<string, string> dictionary = MakeDictionary("current_to_owned", string.Format("{0} : {1}", current, owned));
        flurry.LogEvent(key, dictionary);
    }
    public void LogIAPEvent(string IAPID) {
        Dictionary<string, string> dictionary = MakeDictionary("iap_id", IAPID);
        flurry.LogEvent("In_App_Purcahse", dictionary);
    }

    private Dictionary<string, string> MakeDictionary( string para1, string value1, string para2 = null, string value2 = null ) {
        Dictionary<string, string> dictionary = new Dictionary<string, string>();
        dictionary.Add(para1, value1);
        // The second pair is added only when both its name and value are given. A null value1 is
        // still added, and if para1 equals para2, Add throws.
        if (para2 != null && value2 != null) {
            dictionary.Add(para2, value2);
        }
        return dictionary;
    }



}
