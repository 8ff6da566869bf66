/*
 * Keeps one equipped PlayerItem per item type, plus the player's gender, and persists them. Load
 * builds a child GameObject with a PlayerItem component for every item type to act as a fixed
 * slot, and EquipPlayerItem copies a catalogue item's fields into that slot rather than replacing
 * it. Restore then fills each slot from saved names, falling back to legacy names and then to the
 * first unlocked item, and recomputes the band flags. Load must run before Restore or
 * EquipPlayerItem, and both Load and Restore need PlayerItemManager to be loaded.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using Facebook.MiniJSON;

public class PlayerManager : Manager<PlayerManager>
{
    public enum PlayerGender
    {
        Male,
        Female
    }
    public delegate void delegatePlayerItemEquiped(PlayerItem item);
    public delegatePlayerItemEquiped OnPlayerItemEquiped;
    
    public PlayerGender Gender;
    bool _isFullBand = false;
    bool _isNoBand = false;
    public Dictionary<PlayerItemManager.PlayerItemType, PlayerItem> items = new Dictionary<PlayerItemManager.PlayerItemType, PlayerItem>();

    public bool isFullBand
    {
        get
        {
            return _isFullBand;
        }
    }

    public bool isNoBand
    {
        get
        {
            return _isNoBand;
        }
    }

    /// <summary>
    /// Looks up the PlayerItemManager index of the bassist, drummer and keyboardist slots, and
    /// counts an index above zero as that member being present. For example, indices 2, 0 and 1 set
    /// neither flag; 2, 3 and 1 set full band; 0, 0 and 0 set no band.
    /// </summary>
    void updateBandStatus()
    {
        PlayerItemManager.PlayerItemType[] types = new PlayerItemManager.PlayerItemType[] {PlayerItemManager.PlayerItemType.Bassist, PlayerItemManager.PlayerItemType.Drummer,  PlayerItemManager.PlayerItemType.Keyboardist};
        bool fullBand = true;
        bool noBand = true;
        foreach (PlayerItemManager.PlayerItemType type in types)
        {
            int index = Singleton<PlayerItemManager>.instance.GetIndexForItem(GetPlayerItem(type));
            if (index <= 0)
            {
                fullBand = false;
            }
            if (index > 0)
            {
                noBand = false;
            }
        }
        _isFullBand = fullBand;
        _isNoBand = noBand;
    }

	/// <summary>
	/// Requires Load to have created the slot for item.type, otherwise the dictionary indexer
	/// throws. The slot object keeps its identity, so anything holding a slot sees the new fields,
	/// and the event receives the slot rather than the argument.
	/// </summary>
	public void EquipPlayerItem(PlayerItem item)
	{
        if (item == null)
            return;
        PlayerItem slotItem = items[item.type];
        slotItem.type = item.type;
        slotItem.description = item.description;
        slotItem.itemName = item.itemName;
        slotItem.title = item.title;
		slotItem.isUnlocked = item.isUnlocked;
		slotItem.requirement = item.requirement;
        item.ClearNew();        

        // Before isRestored is true the flags are left alone here; Restore recomputes them once
        // after every slot is filled.
        if (isRestored)
            updateBandStatus();
        if (OnPlayerItemEquiped != null)
            OnPlayerItemEquiped(slotItem);

        print("Player equiped item: " + item.itemName);		
	}

    public PlayerItem GetPlayerItem(PlayerItemManager.PlayerItemType type)
    {
        return items[type];
    }

    public override void Load()
    {
        if (!Singleton<PlayerItemManager>.instance.isLoaded)
        {
            Debug.LogError(name + ": Tried to load player accessories with uninitialised PlayerItemManager");
            return;
        }

        Array allTypes = Enum.GetValues(typeof(PlayerItemManager.PlayerItemType));
        foreach (PlayerItemManager.PlayerItemType type in allTypes)
        {
            // Each slot is a new child object named after its type, so every enum value gets a
            // slot even if no catalogue item exists for it.
            GameObject itemObject = new GameObject();
            itemObject.transform.parent = gameObject.transform;
            PlayerItem item = itemObject.AddComponent<PlayerItem>();
            itemObject.name = type.ToString();
            items[type] = item;

            List<PlayerItem> itemsForType = Singleton<PlayerItemManager>.instance.GetItemsForType(type);
            
            // Only the first auto-unlocked item of a type is equipped; with none, the slot stays a
            // bare PlayerItem.
            foreach (PlayerItem autoItem in itemsForType)
            {
                if (autoItem.isAutoUnlocked)
                {
                    EquipPlayerItem(autoItem);
                    break;
                }
            }
        }
        base.Load();
    }

	public override void Save()
	{
        Dictionary<string, string> playerItemsDict = new Dictionary<string, string>();
        Array allTypes = Enum.GetValues(typeof(PlayerItemManager.PlayerItemType));
        foreach (PlayerItemManager.PlayerItemType type in allTypes)
        {
            PlayerItem item = GetPlayerItem(type);
            // Slots with no item name are left out, so Restore falls back to another item for
            // those types.
            if (item != null && item.itemName != null)
            {
                playerItemsDict[type.ToString()] = item.itemName;
            }
        }
        // Gender shares the dictionary with the type names, so its key sits alongside them under
        // one saved entry.
        playerItemsDict[Constants.JSON_KEY_PLAYER_GENDER] = Gender.ToString();
        ESHelper.SaveManagerValues(Constants.JSON_KEY_PLAYER_ITEMS, playerItemsDict);
	}

    public override void Restore()
    {
        if (!Singleton<PlayerItemManager>.instance.isLoaded)
        {
            Debug.LogError(name + ": Tried to restore player accessories with uninitialised PlayerItemManager");
            return;
        }

        Dictionary<string, string> playerItemsDict = ESHelper.ReadManagerValues(Constants.JSON_KEY_PLAYER_ITEMS);
        // With nothing saved, slots keep what Load equipped and only the band flags are refreshed.
        if (playerItemsDict != null)
		{
            Array allTypes = Enum.GetValues(typeof(PlayerItemManager.PlayerItemType));
            foreach (PlayerItemManager.PlayerItemType type in allTypes) {
				bool didEquip = false;
				string itemName = null;
				if (playerItemsDict.ContainsKey(type.ToString())) {
					itemName = playerItemsDict[type.ToString()];
	                // NOTE: ignore empty items name
	                if (!string.IsNullOrEmpty(itemName))
					{
	                    PlayerItem item = Singleton<PlayerItemManager>.instance.GetItem(itemName);
	                    if (item != null)
						{
	                        didEquip = true;
	                        EquipPlayerItem(item);
	                    }
	                }
				}

                // NOTE: finding legacy item
				if (!didEquip && !string.IsNullOrEmpty(itemName)) 
				{
					List<PlayerItem> itemsForType = Singleton<PlayerItemManager>.instance.GetItemsForType(type);
					foreach (PlayerItem theItem in itemsForType)
					{
						if (!string.IsNullOrEmpty(theItem.legacyItemName) && itemName == theItem.legacyItemName)
						{
							didEquip = true;
							EquipPlayerItem(theItem);
							break;
						}
					}
				}

                // NOTE: Auto equip if it's nothing found
                if (!didEquip) {

                    PlayerItem[] unlockedItems = Singleton<PlayerItemManager>.instance.GetUnlockedItemsForType(type);
                    if (unlockedItems.Length > 0)
					{
                        PlayerItem item = unlockedItems[0];
                        EquipPlayerItem(item);
                    }
                }
            }

            // NOTE: ignore value not in enum and ignore lower case
            if (playerItemsDict.ContainsKey(Constants.JSON_KEY_PLAYER_GENDER))
            {
                // The stored text is trimmed first, so " Female " is accepted.
                string genderValue = playerItemsDict[Constants.JSON_KEY_PLAYER_GENDER].ToString().Trim();
                if (Enum.IsDefined(typeof(PlayerGender), genderValue))
                {
                    Gender = (PlayerGender)Enum.Parse(typeof(PlayerGender), genderValue, true);    
                }
            }
        }
        updateBandStatus();
        base.Restore();
    }

    public override void Reset()
    {
        // Only the saved entry is deleted; slots and Gender in memory are unchanged.
        ESHelper.DeleteValue(Constants.JSON_KEY_PLAYER_ITEMS);
    }
}
