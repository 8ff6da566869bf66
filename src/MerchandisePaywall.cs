/*
 * Holds one paywall's level, cost, lock bonus and passive bonuses; it counts as unlocked exactly
 * when its lock bonus is.
 */
using UnityEngine;
using System.Collections.Generic;

public class MerchandisePaywall : MonoBehaviour {
	public float level;
	public CurrencyItem currencyItem;
	public List<Bonus> passiveBonuses = new List<Bonus>();
	public Bonus bonus;
	public bool isUnlocked { get { return bonus.isUnlocked; } }
}
