using UnityEngine;

/// <summary>
/// One collectable. Its requirement unlocks it (tips may also drop it); collecting then pays its
/// bonus. Items sharing a set are reached one after the other, in table order.
/// </summary>
public class Collectable : RarityItem {

	public string title;
	public string description;
	public string icon;
	public Bonus bonus;
	public Requirement requirement;

	// null for a stand-alone item
	public CollectableSet set;
	// position inside the set, from 0
	public int setIndex;

	// the reward was taken
	public bool isCollected = false;

	public delegate void delegateOnCollect(Collectable collectable);
	public delegateOnCollect OnCollect;

	public bool isFirstItemInSet {
		get {
			return set == null || setIndex == 0;
		}
	}

	public bool isLastItemInSet {
		get {
			return set == null || setIndex == set.items.Count - 1;
		}
	}

	// the item before this one in its set (null for the first)
	public Collectable previousItemInSet {
		get {
			return isFirstItemInSet ? null : set.items[setIndex - 1];
		}
	}

	// the item being worked on: the first one not collected, the last one when all are
	public Collectable GetNextItemInSet() {
		if(set == null) {
			return this;
		}
		foreach(Collectable c in set.items) {
			if(!c.isCollected) return c;
		}
		return set.items[set.items.Count - 1];
	}

	// the item reached: the last one collected, the first one when none is
	public Collectable GetCurrentItemInSet() {
		if(set == null) {
			return this;
		}
		Collectable current = set.items[0];
		foreach(Collectable c in set.items) {
			if(c.isCollected) current = c;
		}
		return current;
	}

	public void CollectBonus() {
		if(!isUnlocked || isCollected) {
			return;
		}
		isCollected = true;
		if(bonus != null) {
			bonus.Activate();
		}
		if(OnCollect != null) {
			OnCollect(this);
		}
	}
}
