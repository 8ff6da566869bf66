/*
 * Holds the string keys and fixed values that tie the game's code to its data: header cells of the
 * CSV files, cell values of the Unlocks.csv TYPE column, the keys that saved data is written
 * under, UI and sorting layer names, and UI colours. Code looks these strings up in file contents
 * and in saved data, so changing one cuts the code off from that column or from every save written
 * under the old key. The colours are static readonly rather than const because Color is a struct,
 * and C# only allows const for built-in types such as string.
 */
using UnityEngine;

public static class Constants {

	// CSV column keys (header cells of Resources/Files/*.csv)
	// ITEM, DESCRIPTION and IAP_DOLLARS are also read as literals (FUStoreManager), so they must stay as written.
	public const string CSV_KEY_ITEM						= "ITEM";
	public const string CSV_KEY_DESCRIPTION					= "DESCRIPTION";
	/// <summary>
	/// VALUE, TYPE and the other unprefixed keys are plain header text, so a CSV whose header
	/// spells a column any other way has nothing these keys can find.
	/// </summary>
	public const string CSV_KEY_VALUE						= "VALUE";
	public const string CSV_KEY_TYPE						= "TYPE";
	public const string CSV_KEY_ICON						= "ICON";
	public const string CSV_KEY_TITLE						= "TITLE";
	public const string CSV_KEY_RARITY						= "RARITY";
	public const string CSV_KEY_DURATION					= "DURATION";
	public const string CSV_KEY_SOUND						= "SOUND";
	public const string CSV_KEY_STAT_TYPE					= "STAT_TYPE";
	public const string CSV_KEY_IAP_DOLLARS					= "IAP_DOLLARS";
	public const string CSV_KEY_IAP_PREMIUM					= "IAP_PREMIUM";
	public const string CSV_KEY_UPGRADE_COST				= "UPGRADE_COST";
	public const string CSV_KEY_UPGRADE_COST_MULTIPLIER		= "UPGRADE_COST_MULTIPLIER";
	public const string CSV_KEY_UPGRADE_QUANTITY_INC		= "UPGRADE_QUANTITY_INC";
	public const string CSV_KEY_QUANTITY					= "QUANTITY";
	public const string CSV_KEY_RESTOCK_COST				= "RESTOCK_COST";
	public const string CSV_KEY_SALE_PRICE					= "SALE_PRICE";
	// bonus, requirement and currency columns (BonusManager, RequirementManager, CurrencyManager); bonus n adds "_n"
	public const string CSV_KEY_BONUS_TYPE					= "BONUS_TYPE";
	/// <summary>
	/// For the second bonus of one row, for example, the value is read from BONUS_VALUE_2 and the
	/// duration from BONUS_DURATION_2.
	/// </summary>
	public const string CSV_KEY_BONUS_VALUE					= "BONUS_VALUE";
	public const string CSV_KEY_BONUS_DURATION				= "BONUS_DURATION";
	public const string CSV_KEY_BONUS_DESCRIPTION			= "BONUS_DESCRIPTION";
	public const string CSV_KEY_BONUS_DO_NOT_WIPE			= "BONUS_DO_NOT_WIPE";
	public const string CSV_KEY_REQ_TYPE					= "REQ_TYPE";
	public const string CSV_KEY_REQ_VALUE					= "REQ_VALUE";
	public const string CSV_KEY_REQ_DESCRIPTION				= "REQ_DESCRIPTION";
	public const string CSV_KEY_REQ_DO_NOT_WIPE				= "REQ_DO_NOT_WIPE";
	public const string CSV_KEY_CURRENCY_TYPE				= "CURRENCY_TYPE";
	public const string CSV_KEY_CURRENCY_VALUE				= "CURRENCY_VALUE";

	// values of the TYPE column of Unlocks.csv
	public const string CSV_KEY_PLAYER_ITEM_BACKGROUND		= "BACKGROUND";
	/// <summary>
	/// These are cell values, not headers, even though the constants carry the CSV_KEY_ prefix: a
	/// row whose TYPE cell reads INSTRUMENT is the one CSV_KEY_PLAYER_ITEM_INSTRUMENT matches.
	/// </summary>
	public const string CSV_KEY_PLAYER_ITEM_INSTRUMENT		= "INSTRUMENT";
	public const string CSV_KEY_PLAYER_ITEM_SPEAKER			= "SPEAKER";
	public const string CSV_KEY_PLAYER_ITEM_COSTUME			= "COSTUME";
	public const string CSV_KEY_PLAYER_ITEM_MIC				= "MIC";
	public const string CSV_KEY_PLAYER_ITEM_DRUMMER			= "DRUMMER";
	public const string CSV_KEY_PLAYER_ITEM_KEYBOARDIST		= "KEYBOARDIST";
	public const string CSV_KEY_PLAYER_ITEM_GUITARIST		= "GUITARIST";

	// save keys (ESHelper keys, item wrapper keys, PlayerPrefs and JSON keys)
	public const string JSON_KEY_BONUS_ARRAY				= "BONUS_ARRAY";
	/// <summary>
	/// Saved data can be found again only through these strings, so renaming a value here leaves
	/// everything written under the old string unread.
	/// </summary>
	public const string JSON_KEY_BONUS_ACTIVE				= "BONUS_ACTIVE";
	public const string JSON_KEY_BONUS_MULTIPLIER			= "BONUS_MULTIPLIER";
	public const string JSON_KEY_BONUS_DURATION_REMAINING	= "BONUS_DURATION_REMAINING";
	public const string JSON_KEY_COLLECTABLE_ARRAY			= "COLLECTABLE_ARRAY";
	public const string JSON_KEY_COLLECTED					= "COLLECTED";
	public const string JSON_KEY_CURRENCY_ARRAY				= "CURRENCY_ARRAY";
	public const string JSON_KEY_GAME_EVENT_ARRAY			= "GAME_EVENT_ARRAY";
	public const string JSON_KEY_GAMEVALUES_ARRAY			= "GAMEVALUES_ARRAY";
	public const string JSON_KEY_IAP_ARRAY					= "IAP_ARRAY";
	public const string JSON_KEY_PURCHASED					= "PURCHASED";
	public const string JSON_KEY_REQUIREMENT_ARRAY			= "REQUIREMENT_ARRAY";
	public const string JSON_KEY_REQ_PROGRESS				= "REQ_PROGRESS";
	public const string JSON_KEY_REQ_COMPLETE				= "REQ_COMPLETE";
	public const string JSON_KEY_REQ_INFO					= "REQ_INFO";
	public const string JSON_KEY_IS_NEW						= "IS_NEW";
	public const string JSON_KEY_UNLOCKED					= "UNLOCKED";
	public const string JSON_KEY_LESSON_LEVEL				= "LESSON_LEVEL";
	public const string JSON_KEY_LOGINBONUS_ARRAY			= "LOGINBONUS_ARRAY";
	public const string JSON_KEY_LOGINBONUS_DAY				= "LOGINBONUS_DAY";
	public const string JSON_KEY_LOGINBONUS_LAST_CLAIM		= "LOGINBONUS_LAST_CLAIM";
	public const string JSON_KEY_MENU_NOTIF_ARRAY			= "MENU_NOTIF_ARRAY";
	public const string JSON_KEY_MENU_NOTIF_COUNT			= "MENU_NOTIF_COUNT";
	public const string JSON_KEY_MENU_NOTIF_LAST			= "MENU_NOTIF_LAST";
	/// <summary>
	/// The stored string is ADVERTISING_LEVEL, without the MERCH_ prefix that the constant's name
	/// has, so a saved entry is found under that shorter text.
	/// </summary>
	public const string JSON_KEY_MERCH_ADVERTISING_LEVEL	= "ADVERTISING_LEVEL";
	public const string JSON_KEY_MERCH_ARRAY				= "MERCH_ARRAY";
	public const string JSON_KEY_MERCH_CASH_GENERATED		= "MERCH_CASH_GENERATED";
	public const string JSON_KEY_MERCH_CASH_SPENT			= "MERCH_CASH_SPENT";
	public const string JSON_KEY_MERCH_STOCK				= "MERCH_STOCK";
	public const string JSON_KEY_MERCH_UPGRADE_LEVEL		= "MERCH_UPGRADE_LEVEL";
	public const string JSON_KEY_MERCH_OFFLINE_CASH			= "MERCH_OFFLINE_CASH";
	public const string JSON_KEY_NOTIFICATION_ARRAY			= "NOTIFICATION_ARRAY";
	public const string JSON_KEY_TIME						= "TIME";
	public const string JSON_KEY_OFFLINE_DID_START			= "OFFLINE_DID_START";
	public const string JSON_KEY_OFFLINE_DURATION			= "OFFLINE_DURATION";
	public const string JSON_KEY_OFFLINE_START_TIME			= "OFFLINE_START_TIME";
	public const string JSON_KEY_TIME_LAST_DAY				= "TIME_LAST_DAY";
	// shares a dictionary with the PlayerItemType names, so it must differ from all of them
	public const string JSON_KEY_PLAYER_GENDER				= "PLAYER_GENDER";
	public const string JSON_KEY_PLAYER_ITEMS				= "PLAYER_ITEMS";
	public const string JSON_KEY_PLAYER_ITEM_ARRAY			= "PLAYER_ITEM_ARRAY";
	public const string JSON_KEY_STARPOWER_ARRAY			= "STARPOWER_ARRAY";
	public const string JSON_KEY_STATISTIC_ARRAY			= "STATISTIC_ARRAY";
	public const string JSON_KEY_TUTORIAL_ARRAY				= "TUTORIAL_ARRAY";
	public const string JSON_KEY_TUTORIAL_FORCED_ARRAY		= "TUTORIAL_FORCED_ARRAY";

	// UI layers
	public const string UI_LAYER_OVERLAY					= "Overlay";
	/// <summary>
	/// Layer names are passed as strings, so each one has to stay exactly as the UI code that looks
	/// it up expects.
	/// </summary>
	public const string UI_LAYER_POPUP						= "PopUp";
	public const string UI_LAYER_PULLUP						= "PullUp";

	// UI colours
	public static readonly Color UI_COLOR_WHITE				= new Color(1f, 1f, 1f, 1f);
	/// <summary>
	/// Components run from 0 to 1 in the order red, green, blue, alpha, and every colour here has
	/// alpha 1, so all are fully opaque.
	/// </summary>
	public static readonly Color UI_COLOR_GREEN				= new Color(0.4f, 0.9f, 0.3f, 1f);
	public static readonly Color UI_COLOR_RED				= new Color(0.95f, 0.25f, 0.2f, 1f);
	public static readonly Color UI_COLOR_AQUA				= new Color(0.3f, 0.9f, 0.9f, 1f);
	public static readonly Color UI_COLOR_LIGHT_BLUE		= new Color(0.55f, 0.8f, 1f, 1f);
	/// <summary>
	/// RIBBON_POS and RIBBON_NEG hold the same numbers as GREEN and RED. Because they are separate
	/// constants, a ribbon colour can be changed without recolouring other green or red UI.
	/// </summary>
	public static readonly Color UI_COLOR_RIBBON_POS		= new Color(0.4f, 0.9f, 0.3f, 1f);
	public static readonly Color UI_COLOR_RIBBON_NEG		= new Color(0.95f, 0.25f, 0.2f, 1f);

	// sorting layers
	public const string SORTING_LAYER_AUDIENCE				= "Audience";
	/// <summary>
	/// Like Audience above, this string has to match a sorting layer defined in the Unity project's
	/// settings.
	/// </summary>
	public const string SORTING_LAYER_PLAYER				= "Player";

	// store and social pages (placeholders)
	public const string APP_ID								= "com.example.game";
	/// <summary>
	/// Both values are placeholders, so any store or social link built from them leads to no real
	/// page.
	/// </summary>
	public const string FACEBOOK_PAGE						= "example";

}
