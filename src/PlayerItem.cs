/*
 * Describes an unlockable player item with its bonus, requirement and cost, plus a named group of
 * item types.
 */
using UnityEngine;
using UnityEngine.UI;

public class PlayerItem : Item {
    public string title;
    public string description;
    public PlayerItemManager.PlayerItemType type;
    public int index;
    public Requirement requirement;
    public Bonus bonus;
    public CurrencyItem currencyItem;
    public bool isHidden;

    /// <summary>
    /// True only when the requirement is a level requirement of 1 or less; such items are unlocked
    /// as soon as they load or become available.
    /// </summary>
    public bool isAutoUnlocked {
        get {
            if (requirement != null && requirement.type == RequirementManager.RequirementType.REQ_LEVEL &&
                requirement.value <= 1)
            {
                return true;
            }
            return false;
        }
    }
}

public class PlayerItemTypeGroup {
    public string name;
    public PlayerItemManager.PlayerItemType[] types;
    public PlayerItemTypeGroup(string name, PlayerItemManager.PlayerItemType[] types) {
        this.name = name;
        this.types = types;
    }
}
