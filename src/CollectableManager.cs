/*
 * Reads the Collectables table into Collectable items, chains the items of each set in table
 * order, and wires every item's requirement, unlock and collect events so that collecting one item
 * starts the next item of its set counting. All requirements start disabled, and Restore enables
 * only those of items not yet unlocked whose previous item is collected, so Load must run before
 * Restore. Each tip opened through TapController calls OnTipOpened, which draws only among reached
 * items with a rarity above 0. Each item saves its unlocked, new-badge and collected flags.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The collectables (Collectables table). An item unlocks when its requirement is met; the items of
/// a set count progress one after the other. Every opened tip may also drop one: the chance grows by
/// COLLECTABLE_RARITY_INC per tip, and a drop already owned pays COLLECTABLE_REPEAT_BONUS taps of cash.
/// </summary>
public class CollectableManager : ItemManager<CollectableManager, Collectable> {

	public delegate void delegateOnCollectableUnlocked(Collectable c);
	public delegate void delegateOnCollectableRewardCollected(Collectable c);

	public delegateOnCollectableUnlocked OnCollectableUnlocked;
	public delegateOnCollectableRewardCollected OnCollectableRewardCollected;

	public List<Collectable> collectableList = new List<Collectable>();
	Dictionary<string, CollectableSet> sets = new Dictionary<string, CollectableSet>();

	// chance that the next opened tip drops a collectable
	float dropChance = 0;

	public override void Load() {
		jArrayKey = Constants.JSON_KEY_COLLECTABLE_ARRAY;
		foreach(Dictionary<string, string> data in Macro.ReadCSVFile("Collectables")) {

			GameObject collectableObj = new GameObject();
			collectableObj.transform.parent = gameObject.transform;

			Collectable c = collectableObj.AddComponent<Collectable>();
			// ITEM is both the object name and the save key; TITLE, DESCRIPTION and ICON are read
			// with the indexer, so a row without one of these columns throws, unlike RARITY.
			collectableObj.name = c.itemName = data[Constants.CSV_KEY_ITEM];
			c.title = data[Constants.CSV_KEY_TITLE];
			c.description = data[Constants.CSV_KEY_DESCRIPTION];
			c.icon = data[Constants.CSV_KEY_ICON];
			c.rarity = Macro.TryGetFloat(data, Constants.CSV_KEY_RARITY);
			c.requirement = Singleton<RequirementManager>.instance.GetRequirement(data);
			c.bonus = Singleton<BonusManager>.instance.GetBonus(data);

			string setName;
			if(data.TryGetValue("SET", out setName) && setName != string.Empty) {
				if(!sets.ContainsKey(setName)) {
					sets[setName] = new CollectableSet(setName);
				}
				CollectableSet set = sets[setName];
				string setDescription;
				// The first non-empty SET_DESCRIPTION among the set's rows becomes the set's
				// description.
				if(string.IsNullOrEmpty(set.bonusDescription) && data.TryGetValue("SET_DESCRIPTION", out setDescription)) {
					set.bonusDescription = setDescription;
				}
				c.set = set;
				// Rows A, B and C of set S get setIndex 0, 1 and 2, so C.previousItemInSet is B.
				c.setIndex = set.items.Count;
				set.items.Add(c);
			}

			// counts nothing until Restore knows whether it is reached
			if(c.requirement != null) {
				c.requirement.isProgressEnabled = false;
				c.requirement.OnComplete += delegate(Requirement theRequirement) {
					c.Unlock();
				};
			}

			c.OnUnlock += delegate(Item theItem) {
				if(OnCollectableUnlocked != null) OnCollectableUnlocked(theItem as Collectable);
			};

			c.OnCollect += delegate(Collectable theItem) {
				if(OnCollectableRewardCollected != null) OnCollectableRewardCollected(theItem);
				// the next item of the set starts counting
				if(!theItem.isLastItemInSet) {
					StartTracking(theItem.set.items[theItem.setIndex + 1], true);
				}
			};

			AddItem(c);
			collectableList.Add(c);
		}

		Singleton<TapController>.instance.OnTipOpened += OnTipOpened;
		base.Load();
	}

	// a stand-alone item, or one whose previous item in the set is collected
	bool IsReached(Collectable c) {
		// The || short-circuits, so previousItemInSet is only read when the item is not first and
		// is then never null.
		return c.isFirstItemInSet || c.previousItemInSet.isCollected;
	}

	void StartTracking(Collectable c, bool isNew) {
		if(c.requirement == null) {
			return;
		}
		c.requirement.isProgressEnabled = true;
		// Only an item reached by a collect passes isNew; items resumed in Restore skip ResetInfo
		// and keep their restored info.
		if(isNew) {
			c.requirement.ResetInfo();
		}
		c.requirement.PostLoad();
		// met already (e.g. a level reached before)
		if(c.requirement.isComplete) {
			c.Unlock();
		}
	}

	void OnTipOpened() {
		dropChance += Singleton<GameValueManager>.instance.GetValue(GameValueManager.GameValueType.COLLECTABLE_RARITY_INC);
		// With an increment of 0.05 the chance is 0.05 after one tip and 0.10 after two; the tip
		// drops something when Random.value falls below it.
		if(Random.value >= dropChance) {
			return;
		}

		List<Collectable> drops = new List<Collectable>();
		foreach(Collectable c in collectableList) {
			if(c.rarity > 0 && IsReached(c)) drops.Add(c);
		}
		Collectable drop = Macro.GetRandomRarityItem(drops);
		if(drop == null) {
			return;
		}
		// The chance resets only on an actual drop; when no item qualifies, the built-up chance
		// carries over to the next tip.
		dropChance = 0;

		if(!drop.isUnlocked) {
			MISARENFlurryManager.Instance.LogTipEvent("Collectable");
			drop.Unlock();
		}
		else {
			MISARENFlurryManager.Instance.LogTipEvent("Collectable Duplicate");
			// Gained a repeat collectable
			double amt = Singleton<GameValueManager>.instance.GetValue(GameValueManager.GameValueType.COLLECTABLE_REPEAT_BONUS) * Singleton<TapController>.instance.tapValue;
			Singleton<CurrencyManager>.instance.GainCash(amt, Singleton<GameAnimationController>.instance.DisplayCoinBlast(amt, Singleton<GameController>.instance.coinBurstRoot.position));
		}
	}

	//SAVED

	public override void Restore() {
		base.Restore();
		foreach(Collectable c in collectableList) {
			// Unlocked items need no tracking, so their requirements stay disabled.
			if(!c.isUnlocked && IsReached(c)) {
				StartTracking(c, false);
			}
		}
	}

	protected override void SaveItem(Collectable item, ItemSavingWrapper itemWrapper) {
		Dictionary<string, string> items = new Dictionary<string, string>();
		items[Constants.JSON_KEY_UNLOCKED] = FromBool(item.isUnlocked);
		items[Constants.JSON_KEY_IS_NEW] = FromBool(item.didShowNew);
		items[Constants.JSON_KEY_COLLECTED] = FromBool(item.isCollected);
		itemWrapper.items = items;
	}

	protected override void RestoreItem(Collectable item, ItemSavingWrapper itemWrapper) {
		Dictionary<string, string> items = itemWrapper.items;
		string value;
		// A missing key leaves the field as it was when the item was built.
		if(items.TryGetValue(Constants.JSON_KEY_UNLOCKED, out value)) item.isUnlocked = ToBool(value);
		if(items.TryGetValue(Constants.JSON_KEY_IS_NEW, out value)) item.didShowNew = ToBool(value);
		if(items.TryGetValue(Constants.JSON_KEY_COLLECTED, out value)) item.isCollected = ToBool(value);
	}
}
