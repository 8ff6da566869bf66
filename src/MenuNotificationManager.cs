/*
 * Keeps a badge count for every menu type and opens the screens and pop-ups those menus stand for.
 * Load builds one child object with a MenuNotification per enum value, stores it in a local
 * dictionary and registers it with the base item manager. It then links parents to their sub-menus
 * and subscribes to other managers, so that events from merchandise, player items, collectables,
 * star power, minigames, statistics and profile loading rewrite the matching count through
 * SetNotificationCount. Each notification's own count-change event is forwarded to
 * OnMenuNotificationCountChanged. Counts, and the name of the last badge notification, go through
 * the item manager's save and restore hooks.
 */
using System.Collections.Generic;
using UnityEngine;

public class MenuNotificationManager : ItemManager<MenuNotificationManager, MenuNotification> {

	/// <summary>
	/// Load gives every value, None included, its own notification object. The value's name becomes
	/// the object name and item name, so renaming a value changes the name that Restore and
	/// GetParentMenu compare against.
	/// </summary>
	public enum MenuNotificationType {
		None,

		Merchandise,	// Merchandise
		Shop,			// Item Shop

		StarPower,		// Star Power menu
		Collections,	// Collections Menu
		Settings,		// Settings Menu

		// upgrade menu
		Upgrades,
		MainMenu,
		UpgradeCostume,
		UpgradeGuitar,
		UpgradeBackground,
		UpgradeSpeaker,
		UpgradeMic,
		UpgradeDrummer,
		UpgradeKeyboardist,
		UpgradeBassist,
		UpgradeCostumeGuitar,
		UpgradePA,
		UpgradeBand,

		Social,
		Facebook,
		Leaderboard,
		Achievements,
		Rate,

		Daily,

		MerchandiseDetail,		// used for the interior of the Merchandise menu

		SettingsLanguage,		// used for the interior of the Settings menu

		Stats,					// Stats button of Retire screen
		Tutorial,				// Tutorial button of Main menu

		NewUpgrade,				// New merch upgrade popup indicator

		ShopPremium,			// Shop section
		ShopDollars,
		Screenshot,				// Screenshot icon

		VipLounge,
		Retire,
	}

	public enum PopUpType {
		ShopPurchase,
		Tip,
		UpgradeNew,
		Upgrade,
	}

	public delegate void delegateOnMenuNotificationCountChanged ( MenuNotification mn );
	/// <summary>
	/// Raised with the notification whose count changed, for any of them; it stays silent while
	/// nothing is subscribed.
	/// </summary>
	public delegateOnMenuNotificationCountChanged OnMenuNotificationCountChanged;

	/// <summary>
	/// Filled in Load with one entry per enum value; before Load it is empty, so
	/// GetMenuNotification and SetNotificationCount throw KeyNotFoundException.
	/// </summary>
	private Dictionary <MenuNotificationType, MenuNotification> menuNotifications = new Dictionary<MenuNotificationType, MenuNotification>();
	public MenuNotification lastMenuNotification;	// badge notifications only

	public override void Load() {
		// This is the base class's key for this manager's saved array; it is assigned first so it
		// is in place when base.Load runs at the end.
		jArrayKey = Constants.JSON_KEY_MENU_NOTIF_ARRAY;

		foreach( MenuNotificationType type in System.Enum.GetValues( typeof( MenuNotificationType ) ) ) {

			GameObject go = new GameObject();
			go.transform.parent = gameObject.transform;

			MenuNotification menuNotification = go.AddComponent<MenuNotification>();
			menuNotification.type = type;
			// The same enum name becomes both the GameObject name and the item name, which Restore
			// looks up for the last notification.
			menuNotification.itemName = go.name = menuNotification.type.ToString();

			menuNotifications[type] = menuNotification;

			AddItem( menuNotification );

			// The handler passes the captured menuNotification, which is the same object that
			// raised the event.
			menuNotification.OnCountChanged += ( MenuNotification mn ) => {
				if ( OnMenuNotificationCountChanged != null ) {
					OnMenuNotificationCountChanged( menuNotification );
				}
			};
		}

		// This must follow the loop, because SetupSubMenus fetches parents from the filled
		// dictionary.
		SetupSubMenus();

		Singleton<MerchandiseManager>.instance.OnMerchOutOfStock += ( Merchandise theItem ) => {
			UpdateNotificationMerchandise();
		};
		Singleton<MerchandiseManager>.instance.OnMerchRestocked += ( Merchandise theItem ) => {
			UpdateNotificationMerchandise();
		};

		// Both handlers recount only the menu that belongs to the changed item's type, not every
		// player-item menu.
		Singleton<PlayerItemManager>.instance.OnPlayerItemUnlocked += ( PlayerItem theItem ) => {
			UpdateNotificationPlayerItems( theItem );
		};
		Singleton<PlayerItemManager>.instance.OnClearNew += (PlayerItem theItem) => {
			UpdateNotificationPlayerItems( theItem );
		};

		Singleton<CollectableManager>.instance.OnCollectableUnlocked += ( Collectable theItem ) => {
			UpdateNotificationCollectables();
		};
		Singleton<CollectableManager>.instance.OnCollectableRewardCollected += ( Collectable theItem ) => {
			UpdateNotificationCollectables();
		};

		Singleton<StarPowerManager>.instance.OnStarPowerComplete += ( StarPower sp ) => {
			UpdateNotificationStarPower();
		};
		Singleton<StarPowerManager>.instance.OnNewStarPowerTask += ( StarPower sp ) => {
			UpdateNotificationStarPower();
		};

		Singleton<MGController>.instance.OnMinigameReady += ( MGItem mg, bool expire ) => {
			// The badge shows 1 while the minigame controller holds minigame data and 0 otherwise,
			// whatever the expire flag says.
			SetNotificationCount( MenuNotificationType.VipLounge, ( Singleton<MGController>.instance.minigameData != null ? 1 : 0 ) );
		};

		Singleton<StatisticsManager>.instance.OnStatChanged += ( StatisticsManager.StatisticType t, double v ) => {
			// Only the first reset sets the badge, when the all-time reset statistic reaches
			// exactly 1; later values leave the Retire count untouched.
			if ( t == StatisticsManager.StatisticType.RESETS_ALLTIME && v == 1 ) {
				SetNotificationCount( MenuNotificationType.Retire, 1 );
			}
		};

		// After a profile loads, only these three counts are recomputed; the player-item,
		// VipLounge and Retire counts are not touched here.
		Singleton<ProfileManager>.instance.OnProfileLoaded += ( ) => {
			UpdateNotificationCollectables();
			UpdateNotificationStarPower();
			UpdateNotificationMerchandise();
		};

		// The base load runs last, once every notification exists and every subscription is in
		// place.
		base.Load();
	}

	void UpdateNotificationMerchandise() {
		int count = 0;
		foreach ( Merchandise merch in Singleton<MerchandiseManager>.instance.merchandiseList ) {
			// Only merch that was bought and has run dry counts. With three bought items, one of
			// them empty, plus an unbought item at zero stock, the count is 1.
			if ( merch.isPurchased && merch.isOutOfStock ) { count++; }
		}
		SetNotificationCount( MenuNotificationType.Merchandise, count );
	}
	void UpdateNotificationStarPower() {
		SetNotificationCount( MenuNotificationType.StarPower, ( Singleton<StarPowerManager>.instance.isRewardPresent ? 1 : 0 ) );
	}
	void UpdateNotificationCollectables() {
		int count = 0;
		foreach ( Collectable collectable in Singleton<CollectableManager>.instance.items.Values ) {
			// A collectable counts while it is unlocked but its reward has not yet been collected.
			if ( collectable.isUnlocked && !collectable.isCollected ) { count++; }
		}
		SetNotificationCount( MenuNotificationType.Collections, count );
	}
	void UpdateNotificationPlayerItems( PlayerItem theItem ) {
		// The item's type picks both the menu badge and the set of items to scan. Three new
		// guitars give that type's menu a count of 3.
		MenuNotificationType mType = PlayerItemManager.GetMenuNotificationType( theItem.type );
		int pit = 0;
		foreach ( PlayerItem item in Singleton<PlayerItemManager>.instance.GetItemsForType( theItem.type ) ) {
			if ( item.isNew ) { pit++; }
		}
		SetNotificationCount( mType, pit );
	}

	/// <summary>
	/// Upgrades holds UpgradeBand and UpgradePA, which hold sub-menus of their own, so the links
	/// nest two deep. Rate is added under both Social and MainMenu, so it has two parents.
	/// </summary>
	void SetupSubMenus() {
		MenuNotification upa = GetMenuNotification( MenuNotificationType.UpgradePA );
		upa.Add( MenuNotificationType.UpgradeGuitar );
		upa.Add( MenuNotificationType.UpgradeSpeaker );
		upa.Add( MenuNotificationType.UpgradeMic );

		MenuNotification ub = GetMenuNotification( MenuNotificationType.UpgradeBand );
		ub.Add( MenuNotificationType.UpgradeCostume );
		ub.Add( MenuNotificationType.UpgradeBassist );
		ub.Add( MenuNotificationType.UpgradeDrummer );
		ub.Add( MenuNotificationType.UpgradeKeyboardist );

		MenuNotification up = GetMenuNotification( MenuNotificationType.Upgrades );
		up.Add( MenuNotificationType.UpgradeBackground );
		up.Add( MenuNotificationType.UpgradeBand );
		up.Add( MenuNotificationType.UpgradePA );

		MenuNotification soc = GetMenuNotification( MenuNotificationType.Social );
		soc.Add( MenuNotificationType.Facebook );
		soc.Add( MenuNotificationType.Leaderboard );
		soc.Add( MenuNotificationType.Achievements );
		soc.Add( MenuNotificationType.Rate );
		
		MenuNotification menu = GetMenuNotification( MenuNotificationType.MainMenu );
		menu.Add( MenuNotificationType.VipLounge );
		menu.Add( MenuNotificationType.Collections );
		menu.Add( MenuNotificationType.Daily );
		menu.Add( MenuNotificationType.Social );
		menu.Add( MenuNotificationType.Rate );
		menu.Add( MenuNotificationType.Settings );
	}

	public MenuNotification GetParentMenu( string typeString ) {
		// This is a linear scan over every link, comparing type names as strings. A menu with two
		// parents, such as Rate, gets whichever parent the dictionary yields first. The result is
		// null for None, for UpgradeCostumeGuitar and for every top-level menu.
		foreach ( MenuNotification mn in menuNotifications.Values ) {
			foreach ( MenuNotificationType type in mn.subMenus ) {
				if ( type.ToString() == typeString ) {
					return GetMenuNotification( mn.type );
				}
			}
		}
		return null;
	}

	/// <summary>
	/// Sum of the counts of the menus that are nobody's sub-menu; a parent's count already holds
	/// its sub-menus' counts.
	/// </summary>
	public int TotalNotificationCount() {
		int total = 0;
		// Each menu costs a full GetParentMenu scan. If Facebook shows 2 and its parent Social
		// shows 2, only Social's 2 is added.
		foreach ( MenuNotification mn in menuNotifications.Values ) {
			if ( GetParentMenu( mn.type.ToString() ) == null ) { total += mn.count; }
		}
		return total;
	}

	/// <summary>
	/// The key the screen of a menu is shown under (its type name, also the name of its object);
	/// null for a menu that has no screen of its own.
	/// </summary>
	public string GetMenuPath( MenuNotificationType type ) {
		// Settings opens the language overlay. Values without a case, such as the Upgrade
		// sub-types, Social and Leaderboard, have no screen and get null.
		switch ( type ) {
			case MenuNotificationType.Shop:					return typeof( ShopPopUp ).ToString();
			case MenuNotificationType.Merchandise:			return typeof( UI_merchandise ).ToString();
			case MenuNotificationType.MerchandiseDetail:	return typeof( MerchandiseDetailOverlay ).ToString();
			case MenuNotificationType.MainMenu:				return typeof( MainMenuOverlay ).ToString();
			case MenuNotificationType.Upgrades:				return typeof( UI_upgrade ).ToString();
			case MenuNotificationType.StarPower:			return typeof( StarPowerOverlay ).ToString();
			case MenuNotificationType.VipLounge:			return typeof( VipLoungeOverlay ).ToString();
			case MenuNotificationType.Collections:			return typeof( CollectableOverlay ).ToString();
			case MenuNotificationType.Daily:				return typeof( DailyOverlay ).ToString();
			case MenuNotificationType.Facebook:				return typeof( FacebookPopUp ).ToString();
			case MenuNotificationType.Rate:					return typeof( RateUsPopUp ).ToString();
			case MenuNotificationType.Settings:				return typeof( SettingsLanguageOverlay ).ToString();
			case MenuNotificationType.Tutorial:				return typeof( TutorialOverlay ).ToString();
			default:										return null;
		}
	}

	/// <summary>
	/// Shows the screen of a menu, after clearing the overlay layer when asked; null for a menu
	/// without a screen.
	/// </summary>
	public GameObject ShowMenu( MenuNotificationType type, bool clearLayer ) {
		string path = GetMenuPath( type );
		if ( path == null ) { return null; }

		if ( clearLayer ) {
			// The clear comes before Show, so the screen about to open is not removed by it.
			Singleton<PYUIController>.instance.Clear( Constants.UI_LAYER_OVERLAY );
		}
		return Singleton<PYUIController>.instance.Show( path ).gameObject;
	}

	public GameObject ShowPopUp( PopUpType type ) {
		string path = null;
		// Every PopUpType value has a case; path stays null only for a number cast from outside
		// the enum.
		switch ( type ) {
			case PopUpType.ShopPurchase:	path = typeof( ShopPurchasePopUp ).ToString(); break;
			case PopUpType.Tip:				path = typeof( GETipUI ).ToString(); break;
			case PopUpType.UpgradeNew:		path = typeof( UpgradeNewPopUp ).ToString(); break;
			case PopUpType.Upgrade:			path = typeof( UpgradePopUp ).ToString(); break;
		}
		return Singleton<PYUIController>.instance.Show( path ).gameObject;
	}

	/// <summary>
	/// Takes one off the count, never going below zero.
	/// </summary>
	public void SubNotification( MenuNotificationType type ) {
		// A count of 3 becomes 2, and a count of 0 stays 0.
		SetNotificationCount( type, Mathf.Max( 0, GetMenuNotification( type ).count - 1 ) );
	}

	public MenuNotification GetMenuNotification( MenuNotificationType type ) {
		return menuNotifications [ type ];
	}
	public void ClearNotifications( MenuNotificationType type ) {
		SetNotificationCount( type, 0 );
	}
	public void SetNotificationCount( MenuNotificationType type, int count ) {
		MenuNotification theNotification = menuNotifications [ type ];
		// Nothing here checks the range, so a negative count is stored as given; SubNotification
		// is the clamped route.
		theNotification.count = count;
	}
	public override void Save() {
		base.Save();
		if ( lastMenuNotification != null ) {
			// Nothing is written while no badge notification is recorded.
			ESHelper.SaveValue( Constants.JSON_KEY_MENU_NOTIF_LAST, lastMenuNotification.itemName );
		}
	}
	public override void Restore() {
		base.Restore();

		string lastNotificationLoaded = ESHelper.ReadValue( Constants.JSON_KEY_MENU_NOTIF_LAST );
		if ( lastNotificationLoaded != null ) {
			// TryGetValue sets lastMenuNotification to null when the saved name matches no item.
			items.TryGetValue( lastNotificationLoaded, out lastMenuNotification );
		}
	}
	protected override void SaveItem( MenuNotification item, ItemSavingWrapper itemWrapper ) {
		Dictionary<string, string> items = new Dictionary<string, string>();
		// Only the count is persisted; type, names and sub-menu links are rebuilt by Load each
		// run.
		items[ Constants.JSON_KEY_MENU_NOTIF_COUNT ] = item.count.ToString();

		itemWrapper.items = items;
	}
	protected override void RestoreItem( MenuNotification item, ItemSavingWrapper itemWrapper ) {
		int count = 0;
		// A value that does not parse leaves count at 0.
		int.TryParse( itemWrapper.items[ Constants.JSON_KEY_MENU_NOTIF_COUNT ], out count );
		item.count = count;
	}
}
