using UnityEngine;
using System;
using System.Collections.Generic;
using System.Globalization;

/// <summary>
/// Builds the bonuses of the data tables and passes on their activations. A running bonus adds
/// value x multiplier through OnBonusTypeReceived when it starts and takes it back when it ends;
/// one-shot bonuses (currencies, stock, unlocks) are applied once per activation and never taken back.
/// </summary>
public class BonusManager : ItemManager<BonusManager, Bonus> {

	public enum BonusType {
		BONUS_TAP,
		BONUS_TAP_REDUCTION,
		BONUS_TAP_CASH,
		BONUS_TAP_PASSIVE,
		BONUS_TAP_ROCKING_PASSIVE,
		BONUS_MERCH_SALE_PRICE,
		BONUS_MERCH_SALE_RATE,
		BONUS_MERCH_SALE_RATE_REDUCTION,
		BONUS_MERCH_STOCK,
		BONUS_MERCH_SALE_PRICE_PASSIVE,
		BONUS_MERCH_SALE_PRICE_ACTIVE_PASSIVE,
		BONUS_MERCH_SALE_PRICE_ROCKING_PASSIVE,
		BONUS_MERCH_SALE_RATE_PASSIVE,
		BONUS_MERCH_DISCOUNT_PASSIVE,
		BONUS_LEVEL_DISCOUNT_PASSIVE,
		BONUS_ALL_PASSIVE,
		BONUS_OFFLINE_PASSIVE,
		BONUS_TIP_VALUE_PASSIVE,
		BONUS_AUTOTUNE,
		BONUS_AUTOTUNE_1,
		BONUS_AUTOTUNE_2,
		BONUS_AUTOTUNE_3,
		BONUS_AUTOTUNE_4,
		BONUS_PREMIUM,
		BONUS_PREMIUM_NOANIM,
		BONUS_VIP_PASS,
		BONUS_MG,
		BONUS_XMAS_1,
		BONUS_XMAS_2,
		BONUS_XMAS_3,
		BONUS_XMAS_4
	}

	public delegate void delegateOnBonusActivate(Bonus bonus, float multiplier);
	public delegate void delegateOnBonusDeactivate(Bonus bonus, float multiplier);
	public delegate void delegateOnBonusTypeReceived(BonusType type, float value);
	public delegate void delegateOnPassivesChanged(BonusType type);

	public delegateOnBonusActivate OnBonusActivate;
	public delegateOnBonusDeactivate OnBonusDeactivate;
	public delegateOnBonusTypeReceived OnBonusTypeReceived;
	public delegateOnPassivesChanged OnPassivesChanged;

	// running bonuses and the multiplier they were activated with
	Dictionary<Bonus, float> runningBonuses = new Dictionary<Bonus, float>();

	// names of the bonuses whose state an encore keeps
	HashSet<string> doNotWipeNames = new HashSet<string>();

	// GetBonus(type): one bonus per type, built on demand, not saved
	Dictionary<BonusType, Bonus> sharedBonuses = new Dictionary<BonusType, Bonus>();

	// saved running bonuses other than passives, started again on the first frame after Restore, when
	// every Start has subscribed (passives start during Restore: their listeners read GetPassiveValue)
	class RestoredBonus {
		public float multiplier;
		public float durationRemaining;
	}
	Dictionary<Bonus, RestoredBonus> restoredBonuses = new Dictionary<Bonus, RestoredBonus>();

	/// <summary>
	/// The bonus of a table row, or null when the row has none. Index 0 and -1 read the plain
	/// columns (BONUS_TYPE, BONUS_VALUE, BONUS_DURATION, BONUS_DESCRIPTION, BONUS_DO_NOT_WIPE), index n
	/// the same columns ending in "_n".
	/// </summary>
	public Bonus GetBonus(Dictionary<string, string> data, int index = 0) {
		string suffix = (index > 0) ? "_" + index : string.Empty;
		string typeName;
		if(data == null || !data.TryGetValue(Constants.CSV_KEY_BONUS_TYPE + suffix, out typeName) || typeName.Trim() == string.Empty) {
			return null;
		}

		GameObject bonusObj = new GameObject();
		bonusObj.transform.parent = gameObject.transform;

		Bonus bonus = bonusObj.AddComponent<Bonus>();
		bonus.type = (BonusType)Enum.Parse(typeof(BonusType), typeName.Trim());

		string values;
		if(data.TryGetValue(Constants.CSV_KEY_BONUS_VALUE + suffix, out values)) {
			foreach(string value in values.Split(';')) {
				bonus.AddValue(value.Trim());
			}
		}
		bonus.duration = Macro.TryGetFloat(data, Constants.CSV_KEY_BONUS_DURATION + suffix);

		string description;
		data.TryGetValue(Constants.CSV_KEY_BONUS_DESCRIPTION + suffix, out description);
		bonus.description = string.IsNullOrEmpty(description) ? bonus.type.ToString() : description;

		// the save key: the row's item, the type and the index, numbered on when repeated
		string itemName;
		data.TryGetValue(Constants.CSV_KEY_ITEM, out itemName);
		bonusObj.name = bonus.itemName = UniqueName((string.IsNullOrEmpty(itemName) ? "BONUS" : itemName) + "." + bonus.type + (index > 0 ? "." + index : string.Empty));

		if(Macro.TryGetFloat(data, Constants.CSV_KEY_BONUS_DO_NOT_WIPE + suffix) > 0) {
			doNotWipeNames.Add(bonus.itemName);
		}

		bonus.onActivate += OnBonusActivateHelper;
		bonus.onDeactivate += OnBonusDeactivateHelper;
		AddItem(bonus);
		return bonus;
	}

	// the one bonus of that type for the code's own use (the rocking boost): value 1, no duration
	public Bonus GetBonus(BonusType type) {
		Bonus bonus;
		if(!sharedBonuses.TryGetValue(type, out bonus)) {
			GameObject bonusObj = new GameObject();
			bonusObj.transform.parent = gameObject.transform;

			bonus = bonusObj.AddComponent<Bonus>();
			bonus.type = type;
			bonus.description = type.ToString();
			bonusObj.name = bonus.itemName = UniqueName("SHARED." + type);

			bonus.onActivate += OnBonusActivateHelper;
			bonus.onDeactivate += OnBonusDeactivateHelper;
			sharedBonuses[type] = bonus;
		}
		return bonus;
	}

	string UniqueName(string itemName) {
		string result = itemName;
		for(int i = 2; items.ContainsKey(result) || IsSharedName(result); i++) {
			result = itemName + "#" + i;
		}
		return result;
	}

	bool IsSharedName(string itemName) {
		foreach(Bonus bonus in sharedBonuses.Values) {
			if(bonus.itemName == itemName) return true;
		}
		return false;
	}

	// sum of value x multiplier of the running bonuses of that type (0 when none)
	public float GetPassiveValue(BonusType type) {
		float value = 0;
		foreach(KeyValuePair<Bonus, float> pair in runningBonuses) {
			if(pair.Key.type == type) {
				value += pair.Key.value * pair.Value;
			}
		}
		return value;
	}

	// whether the bonus can be handed out now: a Christmas box only while the Christmas status has a
	// prize left that its currency pays for
	public bool IsValidBonus(Bonus bonus) {
		if(bonus == null) {
			return true;
		}
		switch(bonus.type) {
		case BonusType.BONUS_XMAS_1:
		case BonusType.BONUS_XMAS_2:
		case BonusType.BONUS_XMAS_3:
		case BonusType.BONUS_XMAS_4:
			SeasonalController seasonal = Singleton<SeasonalController>.instance;
			if(seasonal == null || seasonal.xmasPanel == null || seasonal.xmasPanel.popUp == null) {
				return false;
			}
			return seasonal.xmasPanel.GetValidBonusTypes().Contains(bonus.type);
		default:
			return true;
		}
	}

	bool IsPassive(BonusType type) {
		return type.ToString().EndsWith("_PASSIVE");
	}

	// applied once per activation, never taken back
	bool IsOneShot(BonusType type) {
		switch(type) {
		case BonusType.BONUS_TAP_CASH:
		case BonusType.BONUS_PREMIUM:
		case BonusType.BONUS_PREMIUM_NOANIM:
		case BonusType.BONUS_VIP_PASS:
		case BonusType.BONUS_XMAS_1:
		case BonusType.BONUS_XMAS_2:
		case BonusType.BONUS_XMAS_3:
		case BonusType.BONUS_XMAS_4:
		case BonusType.BONUS_MERCH_STOCK:
		case BonusType.BONUS_MG:
		case BonusType.BONUS_AUTOTUNE_1:
		case BonusType.BONUS_AUTOTUNE_2:
		case BonusType.BONUS_AUTOTUNE_3:
		case BonusType.BONUS_AUTOTUNE_4:
			return true;
		default:
			return false;
		}
	}

	void OnBonusActivateHelper(Bonus bonus, float multiplier) {
		// granted at least once (tutorials grant their premium only once)
		bonus.isUnlocked = true;

		if(IsOneShot(bonus.type)) {
			if(OnBonusTypeReceived != null) OnBonusTypeReceived(bonus.type, bonus.value * multiplier);
			if(OnBonusActivate != null) OnBonusActivate(bonus, multiplier);
			return;
		}

		// activated again while running: the earlier activation ends first
		float runningMultiplier;
		if(runningBonuses.TryGetValue(bonus, out runningMultiplier)) {
			EndBonus(bonus, runningMultiplier);
		}
		runningBonuses[bonus] = multiplier;

		// multipliers first, so the activation listeners see them
		if(OnBonusTypeReceived != null) OnBonusTypeReceived(bonus.type, bonus.value * multiplier);
		if(IsPassive(bonus.type) && OnPassivesChanged != null) OnPassivesChanged(bonus.type);
		if(OnBonusActivate != null) OnBonusActivate(bonus, multiplier);
	}

	void OnBonusDeactivateHelper(Bonus bonus, float multiplier) {
		float runningMultiplier;
		if(runningBonuses.TryGetValue(bonus, out runningMultiplier)) {	// only what is running can end
			EndBonus(bonus, runningMultiplier);
		}
	}

	void EndBonus(Bonus bonus, float multiplier) {
		runningBonuses.Remove(bonus);
		if(OnBonusTypeReceived != null) OnBonusTypeReceived(bonus.type, -bonus.value * multiplier);
		if(IsPassive(bonus.type) && OnPassivesChanged != null) OnPassivesChanged(bonus.type);
		if(OnBonusDeactivate != null) OnBonusDeactivate(bonus, multiplier);
	}

	void Update() {
		if(restoredBonuses.Count > 0) {
			StartRestoredBonuses();
		}
	}

	void StartRestoredBonuses() {
		Dictionary<Bonus, RestoredBonus> restored = restoredBonuses;
		restoredBonuses = new Dictionary<Bonus, RestoredBonus>();
		foreach(KeyValuePair<Bonus, RestoredBonus> pair in restored) {
			Bonus bonus = pair.Key;
			if(bonus.duration > 0 && pair.Value.durationRemaining <= 0) {	// ran out while away
				continue;
			}
			bonus.Activate(pair.Value.multiplier, 1f, true);
			if(bonus.duration > 0) {
				bonus.durationRemaining = pair.Value.durationRemaining;
			}
		}
	}

	// timed bonuses keep running while the game is away
	void OnOfflineTime(float dt) {
		if(restoredBonuses.Count > 0) {
			StartRestoredBonuses();
		}
		foreach(Bonus bonus in new List<Bonus>(runningBonuses.Keys)) {
			if(bonus.duration > 0) {
				bonus.UpdateOfflineDuration(dt);
			}
		}
	}

	public override void Load() {
		jArrayKey = Constants.JSON_KEY_BONUS_ARRAY;
		Singleton<TimeController>.instance.OnClaimOfflineTime += OnOfflineTime;
		base.Load();
	}

	//SAVED

	protected override bool ShouldSave(Bonus item) {
		return item.isUnlocked || runningBonuses.ContainsKey(item) || restoredBonuses.ContainsKey(item);
	}

	protected override void SaveItem(Bonus item, ItemSavingWrapper itemWrapper) {
		float multiplier = item.multiplier;
		float durationRemaining = item.durationRemaining;
		bool isRunning = runningBonuses.ContainsKey(item);
		RestoredBonus restored;
		if(restoredBonuses.TryGetValue(item, out restored)) {	// saved before it started again
			isRunning = true;
			multiplier = restored.multiplier;
			durationRemaining = restored.durationRemaining;
		}

		Dictionary<string, string> items = new Dictionary<string, string>();
		items[Constants.JSON_KEY_UNLOCKED] = FromBool(item.isUnlocked);
		items[Constants.JSON_KEY_BONUS_ACTIVE] = FromBool(isRunning);
		items[Constants.JSON_KEY_BONUS_MULTIPLIER] = multiplier.ToString("R", CultureInfo.InvariantCulture);
		items[Constants.JSON_KEY_BONUS_DURATION_REMAINING] = durationRemaining.ToString("R", CultureInfo.InvariantCulture);
		itemWrapper.items = items;
	}

	protected override void RestoreItem(Bonus item, ItemSavingWrapper itemWrapper) {
		Dictionary<string, string> items = itemWrapper.items;
		string value;
		if(items.TryGetValue(Constants.JSON_KEY_UNLOCKED, out value)) {
			item.isUnlocked = ToBool(value);
		}
		if(items.TryGetValue(Constants.JSON_KEY_BONUS_ACTIVE, out value) && ToBool(value) && !IsOneShot(item.type)) {
			RestoredBonus restored = new RestoredBonus();
			restored.multiplier = ReadFloat(items, Constants.JSON_KEY_BONUS_MULTIPLIER, 1f);
			restored.durationRemaining = ReadFloat(items, Constants.JSON_KEY_BONUS_DURATION_REMAINING, 0f);
			if(IsPassive(item.type) && item.duration <= 0) {
				item.Activate(restored.multiplier, 1f, true);
			} else {
				restoredBonuses[item] = restored;
			}
		}
	}

	float ReadFloat(Dictionary<string, string> items, string key, float defaultValue) {
		string s;
		float result;
		if(items.TryGetValue(key, out s) && float.TryParse(s, NumberStyles.Float, CultureInfo.InvariantCulture, out result)) {
			return result;
		}
		return defaultValue;
	}

	// the encore wipes every bonus state except those of rows marked BONUS_DO_NOT_WIPE
	public override void Reset() {
		Dictionary<string, ItemSavingWrapper> savedWrappers = ESHelper.ReadItemManagerValues(jArrayKey);
		if(savedWrappers == null) {
			return;
		}
		foreach(string itemName in new List<string>(savedWrappers.Keys)) {
			if(!doNotWipeNames.Contains(itemName)) {
				savedWrappers.Remove(itemName);
			}
		}
		ESHelper.SaveItemManagerValues(jArrayKey, savedWrappers);
	}
}
