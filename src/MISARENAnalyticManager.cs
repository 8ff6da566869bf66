/*
 * Sends each gameplay analytics event to three services: the Flurry wrapper with string-only
 * parameters, GameAnalytics as progression, design or business events, and Unity Analytics as
 * custom events or a transaction. The singleton fetches the Flurry wrapper on first access, so
 * Flurry's session starts then. Several events send numbers both as strings and as raw numbers to
 * Unity Analytics. Some values are bucketed before sending, with levels grouped into ranges of ten
 * and mini-game scores rounded up to a hundred.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using Analytics;

public class MISARENAnalyticManager {

	static MISARENAnalyticManager _instance;
	FUFlurryManager flurry;

	/// <summary>
	/// The methods here turn members into event names with ToString, so renaming a member changes
	/// the name the services record.
	/// </summary>
	public enum ButtonEvent{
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

	public enum PromoAction{
		Accept,
		Skip
	}

	public enum EventAction{
		Accept,
		SkipByAd,
		SkipByGem,
		DoubleByGem,
		DoubleByAd
	}

	#region Singleton
	
	/// <summary>
	/// Private, so Instance is the only way to obtain the manager.
	/// </summary>
	MISARENAnalyticManager()
	{
		flurry = FUFlurryManager.Instance;
	}
	
	public static MISARENAnalyticManager Instance
	{
		get{
			if(_instance == null)
			{
				_instance = new MISARENAnalyticManager();
			}
			return _instance;
		}
	}
	#endregion
	
	#region Util Methods
	
	public void TryLogLevelReachEvent(int lv, int inGameLength, int realTimeLength){

		int roundedToTen = 10;

		// Floor to a multiple of ten: 23 becomes 20, giving "20-29"; 20 gives "20-29"; 1 gives
		// "0-9"; 0 gives "0-9".
		int rangeBottom = ((int)Math.Floor((float)lv/roundedToTen)) * roundedToTen;
		// The top is bottom plus nine, so each range spans ten levels. A negative level floors
		// downward, e.g. -3 gives -10 and "-10--1".
		int rangeTop = rangeBottom + roundedToTen - 1;
		string levelRange = string.Format("{0}-{1}", rangeBottom, rangeTop);


		Dictionary<string, string> dict = new Dictionary<string, string>();
		dict["level_range"] = levelRange;
		dict["in_game_length"] = inGameLength.ToString();
		dict["real_time_length"] = realTimeLength.ToString();


		flurry.LogEvent("Reached_Level", dict);
		// GameAnalytics gets the range as the second progression tier and the real-time length as
		// the score.
		GameAnalyticsSDK.GameAnalytics.NewProgressionEvent(GameAnalyticsSDK.GA_Progression.GAProgressionStatus.GAProgressionStatusComplete, "Reached_Level", levelRange, realTimeLength);
		// Both lengths go to Unity Analytics twice, as strings and as numbers.
		UnityEngine.Analytics.Analytics.CustomEvent("Reached_Level", new Dictionary<string, object>{{"level_range", levelRange}, {"in_game_length", inGameLength.ToString()}, {"real_time_length", realTimeLength.ToString()}, {"in_game_numerical", inGameLength}, {"real_time_numerical", realTimeLength}});
	}
	
	public void LogUnlockAllMerchEvent(int inGameLength, int realTimeLength){

		Dictionary<string, string> dict = MakeDictionary ("in_game_length", inGameLength.ToString(), "real_time_length", realTimeLength.ToString ());

		flurry.LogEvent("Unlock_All_Merch", dict);
		GameAnalyticsSDK.GameAnalytics.NewProgressionEvent(GameAnalyticsSDK.GA_Progression.GAProgressionStatus.GAProgressionStatusComplete, "Unlock_All_Merch", realTimeLength);
		UnityEngine.Analytics.Analytics.CustomEvent("Unlock_All_Merch", new Dictionary<string, object>{{"in_game_length", inGameLength.ToString()}, {"real_time_length", realTimeLength.ToString()}, {"in_game_length_numerical", inGameLength}, {"real_time_length_numerical", realTimeLength}});
	}
	
	public void LogTipEvent(string tipType){
		Dictionary<string, string> dict = MakeDictionary ("tip_type", tipType);
		
		flurry.LogEvent("Activation_Tip", dict);
		// Design event ids join parts with colons, e.g. tip type "a" gives "Activation_Tip:a".
		GameAnalyticsSDK.GameAnalytics.NewDesignEvent("Activation_Tip:"+tipType);
		UnityEngine.Analytics.Analytics.CustomEvent("Activation_Tip", new Dictionary<string, object>{{"tip_type", tipType}});
	}
	
	public void LogPromoEvent(string promo_type, PromoAction promoAction){
		Dictionary<string, string> dict = MakeDictionary ("promo_type", promo_type, "user_action_promo", promoAction.ToString ());
		
		flurry.LogEvent("Activation_Promo", dict);
		GameAnalyticsSDK.GameAnalytics.NewDesignEvent("Activation_Promo:" + promo_type+":"+promoAction.ToString());
		UnityEngine.Analytics.Analytics.CustomEvent("Activation_Promo", new Dictionary<string, object>{{"promo_type", promo_type}, {"user_action_promo", promoAction.ToString()}});
	}
	
	public void LogEventEvent(string event_type, EventAction eventAction){
		Dictionary<string, string> dict = MakeDictionary ("event_type", event_type, "user_action_event", eventAction.ToString ());

		flurry.LogEvent("Activation_Event", dict);
		GameAnalyticsSDK.GameAnalytics.NewDesignEvent("Activation_Event:" + event_type+":"+eventAction.ToString());
		UnityEngine.Analytics.Analytics.CustomEvent("Activation_Event", new Dictionary<string, object>{{"event_type", event_type}, {"user_action_event", eventAction.ToString()}});
	}
	
	public void LogButtonPressEvent(string buttonEvent){		
		// Passing null makes the Flurry wrapper log the bare event name.
		flurry.LogEvent(buttonEvent, null);
		GameAnalyticsSDK.GameAnalytics.NewDesignEvent(buttonEvent);
		// Unity Analytics receives a constant "void" parameter set to 1.
		UnityEngine.Analytics.Analytics.CustomEvent(buttonEvent, new Dictionary<string, object>{{"void", 1}});
	}

	public void LogButtonMusicEvent(float percentage){		
		// N1 formats with one decimal and the current culture's separators, e.g. 1234.56 gives
		// "1,234.6" in an English culture.
		Dictionary<string, string> dict = MakeDictionary ("percentage", percentage.ToString ("N1"));
		
		flurry.LogEvent(ButtonEvent.Button_Music.ToString (), dict);
		// GameAnalytics receives the unformatted float as the event value.
		GameAnalyticsSDK.GameAnalytics.NewDesignEvent(ButtonEvent.Button_Music.ToString(), percentage);
		UnityEngine.Analytics.Analytics.CustomEvent(ButtonEvent.Button_Music.ToString(), new Dictionary<string, object>{{"percentage", percentage.ToString("N1")}, {"percentage_numerical", percentage}});
	}
	
	public void LogButtonSoundEffectEvent(float percentage){		
		Dictionary<string, string> dict = MakeDictionary ("percentage", percentage.ToString("N1"));
		
		flurry.LogEvent(ButtonEvent.Button_Sound_Effect.ToString (), dict);
		GameAnalyticsSDK.GameAnalytics.NewDesignEvent(ButtonEvent.Button_Sound_Effect.ToString(), percentage);
		UnityEngine.Analytics.Analytics.CustomEvent(ButtonEvent.Button_Sound_Effect.ToString(), new Dictionary<string, object>{{"percentage", percentage.ToString("N1")}, {"percentage_numerical", percentage}});
	}
	
	public void LogButtonLanuageEvent(string lanuage){		
		Dictionary<string, string> dict = MakeDictionary ("lanuage_code", lanuage);
		
		flurry.LogEvent(ButtonEvent.Button_Lanuage.ToString (), dict);
		GameAnalyticsSDK.GameAnalytics.NewDesignEvent(ButtonEvent.Button_Lanuage.ToString()+":"+lanuage);
		UnityEngine.Analytics.Analytics.CustomEvent(ButtonEvent.Button_Lanuage.ToString(), new Dictionary<string, object>{{"lanuage_code", lanuage}});
	}

	public void LogButtonResetEvent(string times){		
		// The reset count arrives as a string and is sent as given, also appended to the
		// GameAnalytics id.
		Dictionary<string, string> dict = MakeDictionary ("reset_times", times);
		
		flurry.LogEvent(ButtonEvent.Button_Reset.ToString (), dict);
		GameAnalyticsSDK.GameAnalytics.NewDesignEvent(ButtonEvent.Button_Reset.ToString()+":"+times);
		UnityEngine.Analytics.Analytics.CustomEvent(ButtonEvent.Button_Reset.ToString(), new Dictionary<string, object>{{"reset_times", times}});
	}
	
	public void LogSelectionEvent(string key, string current, string owned){		
		// Flurry and Unity get "current : owned", while GameAnalytics gets "current - owned" after
		// ":current_to_owned:", e.g. key k with 2 and 5 gives "k:current_to_owned:2 - 5".
		Dictionary<string, string> dict = MakeDictionary ("current_to_owned", string.Format("{0} : {1}",current, owned));
		
		flurry.LogEvent(key, dict);
		GameAnalyticsSDK.GameAnalytics.NewDesignEvent(key+":current_to_owned:"+string.Format("{0} - {1}",current, owned));
		UnityEngine.Analytics.Analytics.CustomEvent(key, new Dictionary<string, object>{{"current_to_owned", string.Format("{0} : {1}",current, owned) }});
	}
	
	public void LogIAPEvent(string IAPID, float amount,string currency, string iapType){		
		// Flurry receives only the product id; amount, currency and type go to the other two
		// services.
		Dictionary<string, string> dict = MakeDictionary ("iap_id", IAPID);
		
		flurry.LogEvent("In_App_Purcahse", dict);
		// The cast to int truncates, so 4.99 is sent as 4 here, while Unity receives the amount as
		// a decimal with its fraction.
		GameAnalyticsSDK.GameAnalytics.NewBusinessEvent(currency, (int)amount, iapType, IAPID, "Shop");
		UnityEngine.Analytics.Analytics.Transaction(IAPID, (decimal)amount, currency);
	}
	
	public void LogMiniGameResult(float score, int rank){

		int roundToHundreds = 100;
		// The string and numeric copies are rounded up to the next hundred: 1234.5 becomes 1300,
		// 1200 stays 1200, 0.1 becomes 100. GameAnalytics still gets the unrounded score.
		int revisedScore = ((int)Math.Ceiling(score/roundToHundreds)) * roundToHundreds;
		
		Dictionary<string, string> dict = MakeDictionary ("score", revisedScore.ToString(), "rank", rank.ToString());

		flurry.LogEvent("MiniGame", dict);
		GameAnalyticsSDK.GameAnalytics.NewDesignEvent("MiniGame_Score", score);
		GameAnalyticsSDK.GameAnalytics.NewDesignEvent("MiniGame_Rank", rank);
		UnityEngine.Analytics.Analytics.CustomEvent("MiniGame", new Dictionary<string, object>{{"score", revisedScore.ToString()}, {"rank", rank.ToString()}, {"score_numerical", revisedScore}, {"rank_numerical", rank}});
	}
	
	
	
	/// <summary>
	/// Builds a parameter map with one or two entries. The second pair is added only when both its
	/// name and value are non-null, and Add throws if para1 is null or para2 equals para1.
	/// </summary>
	Dictionary<string, string> MakeDictionary(string para1, string value1, string para2 = null, string value2 = null){
		Dictionary<string, string> retVal = new Dictionary<string, string> ();
		retVal.Add (para1, value1);
		if (para2 != null && value2 != null) {
			retVal.Add (para2, value2);
		}
		return retVal;
	}
	#endregion
	
}
