/*
 * Loads unlockable player items from the Unlocks CSV, orders and renumbers them within each type,
 * and assigns each type a display group and colour. Items gated by a level requirement above 1 are
 * also indexed by that level, so callers can find the previous or next item unlocked by lesson
 * level. When an item is restored, its requirement's completion makes it available and unlocks it.
 * Unlocking activates the item's bonus and, for any item past the first of its type, may show an
 * unlock popup and raise OnPlayerItemUnlocked. Sprite names and atlas paths are built from the
 * item's type and per-type index. Each saved item stores only its unlocked and shown-new flags.
 */
using Extensions.JSON;
using UnityEngine;
using System;
using System.Collections.Generic;

public class PlayerItemManager : ItemManager<PlayerItemManager, PlayerItem>
{
	public enum PlayerItemType
	{
		Background,
		Costume,
		Speaker,
		Guitar,
		Mic,
		Drummer,
		Keyboardist,
		Bassist
	}

    public delegate void delegateOnPlayerItemUnlocked(PlayerItem item);
	public delegateOnPlayerItemUnlocked OnPlayerItemUnlocked;
	public delegateOnPlayerItemUnlocked OnPlayerItemAvailable;
    public delegate void delegateOnUnlockPointChanged(int points);
    public delegateOnUnlockPointChanged OnUnlockPointChanged;
    public delegate void delegateOnClearNew(PlayerItem item);
    public delegateOnClearNew OnClearNew;

    /// <summary>
    /// Filled by OnPlayerItemAvailableHelper and pruned of unlocked items each time
    /// GetAvailableItems runs.
    /// </summary>
    List<PlayerItem> availableItems = new List<PlayerItem>();

	/// <summary>
	/// Holds only level-gated items that are not auto-unlocked, keyed by name; only these show the
	/// unlock popup and have their saved state cleared by Reset.
	/// </summary>
	Dictionary<string, PlayerItem> dictionaryRegularItems = new Dictionary<string, PlayerItem>();
	/// <summary>
	/// Keyed by required level, so a later CSV row with the same level replaces the earlier item.
	/// </summary>
	Dictionary<int, PlayerItem> dictionaryRegularItemLevels = new Dictionary<int, PlayerItem>();
    Dictionary<PlayerItemType, List<PlayerItem>> dictionaryType = new Dictionary<PlayerItemType, List<PlayerItem>>();
    Dictionary<PlayerItemType, Color> dictionaryTypeColor = new Dictionary<PlayerItemType, Color>();
    Dictionary<PlayerItemType, PlayerItemTypeGroup> dictionaryTypeGroup = new Dictionary<PlayerItemType, PlayerItemTypeGroup>();
    Dictionary<PlayerItemType, UIAtlas> dictionaryAtlases = new Dictionary<PlayerItemType, UIAtlas>();
    List<PlayerItemTypeGroup> listTypeGroup;

	int _availableUnlockPoints;

	public int availableUnlockPoints
	{
		get
		{
			return _availableUnlockPoints;
		}
		// Raises OnUnlockPointChanged on every assignment, even when the value is unchanged.
		set
		{
			_availableUnlockPoints = value;
            if (OnUnlockPointChanged != null)
                OnUnlockPointChanged(_availableUnlockPoints);
		}
	}

    /// <summary>
    /// Valid only after Load; Load puts each of the eight types into exactly one group.
    /// </summary>
    public PlayerItemTypeGroup GroupForType(PlayerItemType type)
    {
        return dictionaryTypeGroup[type];
    }

    public List<PlayerItemTypeGroup> TypeGroups
    {
        get
        {
            return listTypeGroup;
        }
    }

    /// <summary>
    /// Lowercase type, an underscore, then the one-based index within the type; the third Guitar
    /// item, with index 2, gives "guitar_3".
    /// </summary>
    public string GetSpriteName(string itemName)
    {
        PlayerItem item = GetItem(itemName);
        return string.Format("{0}_{1}", item.type.ToString().ToLower(), Singleton<PlayerItemManager>.instance.GetIndexForItem(item) + 1);
    }

    /// <summary>
    /// Returns the seasonal variant only if the atlas actually holds a sprite whose name has the
    /// current seasonal suffix appended; otherwise it returns the plain name.
    /// </summary>
    public string GetSpriteName(string itemName, UIAtlas atlas)
    {
        string spriteName = GetSpriteName(itemName);
        if (atlas.GetSprite(spriteName + Singleton<SeasonalController>.instance.seasonalSuffix) != null)
        {
            spriteName += Singleton<SeasonalController>.instance.seasonalSuffix;
        }
        return spriteName;
    }

	/// <summary>
	/// Uses the plain sprite name with no seasonal check, sizes the sprite pixel-perfect, then
	/// applies a uniform scale.
	/// </summary>
	public void LoadSprite(UISprite icon, PlayerItem item, float scale = 1.0f)
	{
		icon.atlas = GetAtlas(item.type);
		icon.spriteName = GetSpriteName(item.itemName);
		icon.MakePixelPerfect();
		icon.transform.localScale = Vector3.one * scale;
	}

	public void UnloadSprite(UISprite icon, PlayerItem item)
	{

	}

	/// <summary>
	/// Loads through Resources on every call, using the path that GetAtlasPath builds from the
	/// type.
	/// </summary>
	public UIAtlas GetAtlas(PlayerItemType type)
	{
		return Resources.Load<UIAtlas>(GetAtlasPath(type));
	}

    public void DestroyAtlas(PlayerItemType type)
    {
    }

    /// <summary>
    /// For example, Mic gives "Graphics/atlases/UI_icons_upgrade_mic".
    /// </summary>
    string GetAtlasPath(PlayerItemType type)
    {
        return ("Graphics/atlases/UI_icons_upgrade_" + type.ToString().ToLower());
    }

    public string GetItemTypeName(PlayerItemType type)
    {
        return type.ToString().ToUpper();
    }

    public Color GetItemTypeColor(PlayerItemType type)
    {
        return dictionaryTypeColor[type];
    }

    /// <summary>
    /// The index is the zero-based position within the item's type after Load has renumbered the
    /// items, not the number parsed from its name.
    /// </summary>
    public int GetIndexForItemName(string itemName)
    {
        return items[itemName].index;
    }

    public int GetIndexForItem(PlayerItem item)
    {
        return GetIndexForItemName(item.itemName);
    }

	/// <summary>
	/// Walks down from the current lesson level, inclusive, to 0 and returns the item with the
	/// highest required level not above it; with items at levels 3 and 7 and lesson level 5, it
	/// returns the level 3 item.
	/// </summary>
	public PlayerItem GetPrevItemUnlockedByLevel()
	{
		for(int i = (int)Singleton<LessonManager>.instance.lessonLevel; i >= 0; i--)
		{
			if(dictionaryRegularItemLevels.ContainsKey(i))
			{
				return dictionaryRegularItemLevels[i];
			}
		}

		return null;
	}

	/// <summary>
	/// Searches levels strictly above the current one and below lessonLevelMax; with items at 3 and
	/// 7 and lesson level 5, it returns the level 7 item, or null if no level-gated item lies in
	/// that range.
	/// </summary>
	public PlayerItem GetNextItemUnlockedByLevel()
	{
		for(int i = (int)Singleton<LessonManager>.instance.lessonLevel + 1; i < Singleton<LessonManager>.instance.lessonLevelMax; i++)
		{
			if(dictionaryRegularItemLevels.ContainsKey(i))
			{
				return dictionaryRegularItemLevels[i];
			}
		}

		return null;
	}

    /// <summary>
    /// Works like the untyped overload but skips levels whose stored item has another type,
    /// returning the nearest higher-level item of the requested type.
    /// </summary>
    public PlayerItem GetNextItemUnlockedByLevel(PlayerItemType type)
    {
        for (int i = (int)Singleton<LessonManager>.instance.lessonLevel + 1; i < Singleton<LessonManager>.instance.lessonLevelMax; i++)
        {
            if (dictionaryRegularItemLevels.ContainsKey(i))
            {
                PlayerItem item = dictionaryRegularItemLevels[i];
                if (item.type == type)
                {
                    return item;
                }
            }
        }

        return null;
    }

    /// <summary>
    /// Builds the member name as "Upgrade" plus the type name, so Mic maps to UpgradeMic;
    /// Enum.Parse throws if no member has that name.
    /// </summary>
    public static MenuNotificationManager.MenuNotificationType GetMenuNotificationType(PlayerItemType type)
	{
		MenuNotificationManager.MenuNotificationType menuType = (MenuNotificationManager.MenuNotificationType)Enum.Parse(typeof(MenuNotificationManager.MenuNotificationType), "Upgrade" + type.ToString());
		return menuType;
	}

    /// <summary>
    /// Permanently removes unlocked items from availableItems before returning the rest; the
    /// removal runs in a second pass because changing a list inside its own foreach throws.
    /// </summary>
    public PlayerItem[] GetAvailableItems()
    {
        List<PlayerItem> unlockedItems = new List<PlayerItem>();
        foreach (PlayerItem item in availableItems)
        {
            if (item.isUnlocked)
            {
                unlockedItems.Add(item);
            }
        }

        foreach (PlayerItem item in unlockedItems)
        {
            availableItems.Remove(item);
        }

        return availableItems.ToArray();
    }

    public List<PlayerItem> GetItemsForType(PlayerItemType type)
    {
        return dictionaryType[type];
    }

    /// <summary>
    /// Filters the per-type list, which Load sorted by index, so the result stays in index order.
    /// </summary>
    public PlayerItem[] GetUnlockedItemsForType(PlayerItemType type)
    {
        List<PlayerItem> itemsByType = Singleton<PlayerItemManager>.instance.GetItemsForType(type);
        List<PlayerItem> unlockedItems = new List<PlayerItem>();

        foreach (PlayerItem item in itemsByType)
        {
            if (item.isUnlocked)
            {
                unlockedItems.Add(item);
            }
        }
        return unlockedItems.ToArray();
    }

    public override void Load()
    {
        // This manager's saved item data lives under this key, which Reset also reads.
        jArrayKey = Constants.JSON_KEY_PLAYER_ITEM_ARRAY;
        var unlocksData = Macro.ReadCSVFile("Unlocks");

        for (int i = 0; i < unlocksData.Length; ++i)
        {
            var kvp = unlocksData[i];

            GameObject itemObject = new GameObject();
			itemObject.transform.parent = gameObject.transform;
			PlayerItem item = itemObject.AddComponent<PlayerItem>();

			string name = kvp[Constants.CSV_KEY_ITEM];
			itemObject.name = name;
			item.itemName = name;
			item.description = kvp[Constants.CSV_KEY_DESCRIPTION];
			item.title = kvp[Constants.CSV_KEY_VALUE];
            item.bonus = Singleton<BonusManager>.instance.GetBonus(kvp);
            item.requirement = Singleton<RequirementManager>.instance.GetRequirement(kvp);
            // Parses the text after the first underscore in the name, so "guitar_12" gives 12; a
            // name without an underscore makes the indexer throw, and a non-numeric part leaves 0.
            // This raw value only orders items until they are renumbered below.
            Int32.TryParse(item.itemName.Split(new char[] { '_' })[1], out item.index);

            if (kvp.ContainsKey("LEGACY_ITEM"))
            {
                item.legacyItemName = kvp["LEGACY_ITEM"];
            }
            item.isHidden = Macro.TryGetFloat(kvp, "IS_HIDDEN") > 0;


            string type = kvp[Constants.CSV_KEY_TYPE];
            // The Instrument key maps to Guitar and the Guitarist key to Bassist; an unmatched
            // type logs an error and leaves the enum default, Background.
            if (type == Constants.CSV_KEY_PLAYER_ITEM_BACKGROUND)
                item.type = PlayerItemType.Background;
            else if (type == Constants.CSV_KEY_PLAYER_ITEM_INSTRUMENT)
				item.type = PlayerItemType.Guitar;
			else if (type == Constants.CSV_KEY_PLAYER_ITEM_SPEAKER)
				item.type = PlayerItemType.Speaker;
            else if (type == Constants.CSV_KEY_PLAYER_ITEM_COSTUME)
                item.type = PlayerItemType.Costume;
			else if (type == Constants.CSV_KEY_PLAYER_ITEM_MIC)
				item.type = PlayerItemType.Mic;
			else if (type == Constants.CSV_KEY_PLAYER_ITEM_DRUMMER)
				item.type = PlayerItemType.Drummer;
			else if (type == Constants.CSV_KEY_PLAYER_ITEM_KEYBOARDIST)
				item.type = PlayerItemType.Keyboardist;
			else if (type == Constants.CSV_KEY_PLAYER_ITEM_GUITARIST)
				item.type = PlayerItemType.Bassist;
			else
				Debug.LogError(name + ", Error Loading Type: " + type);
			                    
			item.currencyItem = Singleton <CurrencyManager>.instance.GetCurrencyItem(kvp);

			// The item is unlocked before OnPlayerItemUnlockedHelper is attached, so auto-unlocked
			// items neither activate their bonus nor raise OnPlayerItemUnlocked here.
			if(item.isAutoUnlocked)
			{
				item.Unlock();
			}

			item.OnUnlock += OnPlayerItemUnlockedHelper;
			
            // The lambda captures this iteration's item, not its parameter, and never forwards the
            // event for auto-unlocked items.
            item.OnClearNew += (Item theItem) =>
            {
                if (!item.isAutoUnlocked && OnClearNew != null)
                    OnClearNew(item);
            };

			// Only level-gated items that are not auto-unlocked are indexed, which keeps them out
			// of the level lookups and the unlock popup.
			if(item.requirement != null && item.requirement.type == RequirementManager.RequirementType.REQ_LEVEL && !item.isAutoUnlocked)
			{
				dictionaryRegularItemLevels[(int)item.requirement.value] = item;
				dictionaryRegularItems[item.itemName] = item;
			}

			AddItem(item);
        }

        // Create Index for next/previous items
        Array allTypes = Enum.GetValues(typeof(PlayerItemType));
        // For each type, the items are sorted by their parsed index and renumbered from zero;
        // parsed values 2, 5 and 9 become 0, 1 and 2. The sort is not stable, so items with equal
        // parsed indexes may end up in either order.
        foreach (PlayerItemType type in allTypes)
        {
            List<PlayerItem> itemsByType = new List<PlayerItem>();
            foreach (PlayerItem item in items.Values)
            {
                if (item.type == type)
                    itemsByType.Add(item);
            }

            // Sort the items by ordering
            itemsByType.Sort((PlayerItem p1, PlayerItem p2) =>
            {
                return p1.index.CompareTo(p2.index);
            });

            // Re-assign index
            for (int i = 0; i < itemsByType.Count; i++) 
            {
                PlayerItem item = itemsByType[i];
                item.index = i;
            }

            // Save the data
            dictionaryType[type] = itemsByType;
        }
        
        

        // Each type belongs to exactly one of these three groups, which also sets the order of
        // TypeGroups.
        PlayerItemTypeGroup bandGroup = new PlayerItemTypeGroup("BAND", new PlayerItemType[]{PlayerItemType.Costume, PlayerItemType.Drummer, PlayerItemType.Keyboardist, PlayerItemType.Bassist});
        PlayerItemTypeGroup systemGroup = new PlayerItemTypeGroup("PA_SYSTEM", new PlayerItemType[]{PlayerItemType.Mic, PlayerItemType.Speaker, PlayerItemType.Guitar});
        PlayerItemTypeGroup backGroup = new PlayerItemTypeGroup("BACKGROUND", new PlayerItemType[]{PlayerItemType.Background});
        listTypeGroup = new List<PlayerItemTypeGroup>(){bandGroup, systemGroup, backGroup};

        // Assign Type to its groups
        foreach (PlayerItemTypeGroup group in listTypeGroup)
        {
            foreach (PlayerItemType type in group.types)
            {
                dictionaryTypeGroup[type] = group;
            }
        }

        // MAGIC NUMBER WARNING!!! (Colors) WARNING
        foreach (PlayerItemType type in bandGroup.types)
        {
            dictionaryTypeColor[type] = Macro.HexToColor("ff6937");
        }

        foreach (PlayerItemType type in systemGroup.types)
        {
            dictionaryTypeColor[type] = Macro.HexToColor("e9c565");
        }

        foreach (PlayerItemType type in backGroup.types)
        {
            dictionaryTypeColor[type] = Macro.HexToColor("ad84ff");
        }

        base.Load();
    }

	/// <summary>
	/// The bonus is activated before the first-item check, so the first item of each type still
	/// gets its bonus but shows no popup and raises no event.
	/// </summary>
	void OnPlayerItemUnlockedHelper(Item item)
	{
        if ((item as PlayerItem).bonus != null)
        {
            (item as PlayerItem).bonus.Activate();
        }
		// If it's the first item, then don't show the popup
		if(GetIndexForItem(item as PlayerItem) == 0)
			return;

		// The popup appears only for level-gated items; items unlocked in other ways skip it but
		// still raise OnPlayerItemUnlocked.
		if(dictionaryRegularItems.ContainsKey(item.itemName))
			Singleton<PYUIController>.instance.Show<UI_upgrade_unlock>().SetItem(item as PlayerItem);

		if(OnPlayerItemUnlocked != null)
			OnPlayerItemUnlocked(item as PlayerItem);
	}

	/// <summary>
	/// Auto-unlocked items are simply unlocked. Any other item is added, announced and unlocked
	/// only if it is still locked and not already listed, so repeated completions cannot add it
	/// twice.
	/// </summary>
	void OnPlayerItemAvailableHelper(PlayerItem item)
	{
		if(item.isAutoUnlocked)
		{
			item.Unlock();
		}
		else if(availableItems.Contains(item) == false && item.isUnlocked == false )
		{
			availableItems.Add(item);
			if(OnPlayerItemAvailable != null)
				OnPlayerItemAvailable(item);
            item.Unlock();
		}
	}

    /// <summary>
    /// Removes saved entries only for level-gated items, keeping the saved state of all other
    /// items, and does not call base.Reset.
    /// </summary>
    public override void Reset()
    {
        Dictionary<string, ItemSavingWrapper> wrapper = ESHelper.ReadItemManagerValues(jArrayKey);
        
        foreach (PlayerItem item in items.Values)
        {
            if (dictionaryRegularItems.ContainsKey(item.itemName))
            {
                wrapper.Remove(item.itemName);
            }
        }
        ESHelper.SaveItemManagerValues(jArrayKey, wrapper);
    }

    protected override void SaveItem(PlayerItem item, ItemSavingWrapper itemWrapper)
    {
        Dictionary<string, string> dict = new Dictionary<string, string>();
        // Both flags are stored as strings through FromBool, and RestoreItem reads them back with
        // ToBool.
        dict[Constants.JSON_KEY_UNLOCKED] = FromBool(item.isUnlocked);
		dict[Constants.JSON_KEY_IS_NEW] = FromBool(item.didShowNew);
        itemWrapper.items = dict;
    }

    protected override void RestoreItem(PlayerItem item, ItemSavingWrapper itemWrapper)
    {
        // Both keys must be present in the saved entry; a missing key makes the dictionary indexer
        // throw KeyNotFoundException.
        Dictionary<string, string> dict = itemWrapper.items;
        item.isUnlocked = ToBool(dict[Constants.JSON_KEY_UNLOCKED]);
		item.didShowNew = ToBool(dict[Constants.JSON_KEY_IS_NEW]);
    }

    /// <summary>
    /// Items without a requirement never become available through this path. A requirement that is
    /// already complete makes the item available at once, and the OnComplete handler covers a
    /// completion that happens later.
    /// </summary>
    protected override void OnRestoreItem(PlayerItem item)
    {
        if (item.requirement != null)
        {
            if (item.requirement.isComplete)
            {
                OnPlayerItemAvailableHelper(item);
            }
            
            item.requirement.OnComplete += (Requirement theRequirement) =>
            {
                OnPlayerItemAvailableHelper(item);
            };
        }
    }
}
