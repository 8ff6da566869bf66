/*
 * A rarity item carrying one extra string value.
 */
using UnityEngine;

public class VIPLoungeItem : RarityItem {
	public string value;
}
