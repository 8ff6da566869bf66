using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The career goals (StarPowers table, in file order). Only the current goal counts progress;
/// collecting its reward activates the bonus and moves on to the next goal.
/// </summary>
public class StarPowerManager : ItemManager<StarPowerManager, StarPower> {

	public delegate void delegateOnStarPowerComplete(StarPower sp);
	public delegate void delegateOnNewStarPowerTask(StarPower sp);

	public delegateOnStarPowerComplete OnStarPowerComplete;
	public delegateOnNewStarPowerTask OnNewStarPowerTask;

	public List<StarPower> starPowerList = new List<StarPower>();

	// the first goal whose reward is not collected; the last goal once all are collected
	public StarPower currentStarPowerTask {
		get {
			foreach(StarPower sp in starPowerList) {
				if(!sp.isCollected) return sp;
			}
			return starPowerList.Count > 0 ? starPowerList[starPowerList.Count - 1] : null;
		}
	}

	public bool isRewardPresent {
		get {
			StarPower sp = currentStarPowerTask;
			return sp != null && sp.isRewardPresent;
		}
	}

	public void CompleteCurrentStarPowerTask() {
		StarPower sp = currentStarPowerTask;
		if(sp == null || !sp.isRewardPresent) {
			return;
		}
		sp.isCollected = true;
		if(sp.bonus != null) {
			sp.bonus.Activate();
		}

		StarPower next = currentStarPowerTask;
		if(next != sp) {
			StartTask(next, true);
			if(OnNewStarPowerTask != null) OnNewStarPowerTask(next);
			// already met (e.g. a level reached before): complete at once
			if(next.requirement.isComplete) {
				OnRequirementComplete(next);
			}
		}
	}

	// the current goal counts progress from now on
	void StartTask(StarPower sp, bool isNew) {
		sp.requirement.isProgressEnabled = true;
		if(isNew) {
			sp.requirement.ResetInfo();
		}
		sp.requirement.PostLoad();
	}

	void OnRequirementComplete(StarPower sp) {
		if(sp == currentStarPowerTask && OnStarPowerComplete != null) {
			OnStarPowerComplete(sp);
		}
	}

	public override void Load() {
		jArrayKey = Constants.JSON_KEY_STARPOWER_ARRAY;
		foreach(Dictionary<string, string> data in Macro.ReadCSVFile("StarPowers")) {

			GameObject spObj = new GameObject();
			spObj.transform.parent = gameObject.transform;

			StarPower sp = spObj.AddComponent<StarPower>();
			spObj.name = sp.itemName = data[Constants.CSV_KEY_ITEM];
			sp.icon = data[Constants.CSV_KEY_ICON];
			sp.requirement = Singleton<RequirementManager>.instance.GetRequirement(data);
			sp.bonus = Singleton<BonusManager>.instance.GetBonus(data);

			// counts nothing until it is the current goal
			sp.requirement.isProgressEnabled = false;
			sp.requirement.OnComplete += delegate(Requirement theRequirement) {
				OnRequirementComplete(sp);
			};

			AddItem(sp);
			starPowerList.Add(sp);
		}
		base.Load();
	}

	//SAVED

	public override void Restore() {
		base.Restore();
		StarPower sp = currentStarPowerTask;
		if(sp != null && !sp.isCollected) {
			StartTask(sp, false);
		}
	}

	protected override void SaveItem(StarPower item, ItemSavingWrapper itemWrapper) {
		Dictionary<string, string> items = new Dictionary<string, string>();
		items[Constants.JSON_KEY_COLLECTED] = FromBool(item.isCollected);
		itemWrapper.items = items;
	}

	protected override void RestoreItem(StarPower item, ItemSavingWrapper itemWrapper) {
		string value;
		if(itemWrapper.items.TryGetValue(Constants.JSON_KEY_COLLECTED, out value)) {
			item.isCollected = ToBool(value);
		}
	}
}
