using UnityEngine;

/// <summary>
/// A prize of the daily scratch card, drawn by rarity; its bonus is granted when the player accepts it.
/// </summary>
public class DailyGift : RarityItem {

	public DailyGiftManager.DailyGiftType type;
	public string icon;
	public string description;
	public Bonus bonus;
}
