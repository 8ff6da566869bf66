/*
 * Adds a rarity value to an item, read and written through virtual methods so subclasses can
 * compute or limit it; 0 is the default and higher means rarer.
 */
using UnityEngine;

public class RarityItem : Item {
	[SerializeField] protected float _rarity;	// 0 = default, higher is rarer

	public float rarity {
		get {
			return GetRarity();
		}
		set {
			SetRarity(value);
		}
	}

	protected virtual void SetRarity(float value) {
		_rarity = value;
	}

	protected virtual float GetRarity() {
		return _rarity;
	}

}
