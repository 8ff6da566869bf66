using UnityEngine;
using System;
using System.Collections.Generic;
using System.Globalization;

/// <summary>
/// Builds the requirements of the data tables and keeps their progress across sessions.
/// </summary>
public class RequirementManager : ItemManager<RequirementManager, Requirement> {

	public enum RequirementType {
		REQ_LEVEL,
		REQ_UPGRADES_LEVEL,
		REQ_LEVEL_IN_SECONDS,
		REQ_GAMEVALUE,
		REQ_RESET,
		REQ_TAPS,
		REQ_TIPS,
		REQ_TPS,
		REQ_PREMIUM,
		REQ_PREMIUM_SPENT,
		REQ_CASH,
		REQ_CASH_SPENT,
		REQ_UNLOCK_BACKGROUND,
		REQ_UNLOCK_COSTUME,
		REQ_UNLOCK_MIC,
		REQ_UNLOCK_SPEAKER,
		REQ_UNLOCK_DRUMMER,
		REQ_UNLOCK_KEYBOARDIST,
		REQ_UNLOCK_GUITARIST,
		REQ_UNLOCK_GUITAR,
		REQ_UNLOCK_COLLECTABLE,
		REQ_UNLOCK_MERCH,
		REQ_GAME_EVENT_SPAWNED,
		REQ_EVENT_SPAWNED,
		REQ_TIP_SPAWNED,
		REQ_PROMO_SPAWNED,
		REQ_EVENT_RECEIVED,
		REQ_GOOD_EVENT_RECEIVED,
		REQ_BAD_EVENT_RECEIVED,
		REQ_TIP_RECEIVED,
		REQ_PROMO_RECEIVED,
		REQ_ROCKING_MODE,
		REQ_STOCK_MERCH,
		REQ_STOCK_MERCH_ALL,
		REQ_RESTOCK_MERCH,
		REQ_RESTOCK_HIGHEST_MERCH,
		REQ_UPGRADES_MERCH,
		REQ_UPGRADES_MERCH_TO,
		REQ_UPGRADES_HIGHEST_MERCH,
		REQ_PURCHASE_NEXT_MERCH,
		REQ_ALL_MERCH_LEVEL,
		REQ_LIST_MERCH_LEVEL,
		REQ_POPUP_PRESSED,
		REQ_MENU_PRESSED,
		REQ_STARPOWER,
		REQ_FULL_BAND,
		REQ_FULL_BAND_IN_BG,
		REQ_NO_BAND,
		REQ_NO_BAND_IN_BG,
		REQ_IAP_PURCHASED
	}

	/// <summary>
	/// The requirement of a table row (REQ_TYPE, REQ_VALUE, REQ_DESCRIPTION, REQ_DO_NOT_WIPE), or
	/// null when the row has none.
	/// </summary>
	public Requirement GetRequirement(Dictionary<string, string> data) {
		string typeName;
		if(data == null || !data.TryGetValue(Constants.CSV_KEY_REQ_TYPE, out typeName) || typeName.Trim() == string.Empty) {
			return null;
		}
		RequirementType type = (RequirementType)Enum.Parse(typeof(RequirementType), typeName.Trim());

		GameObject requirementObj = new GameObject();
		requirementObj.transform.parent = gameObject.transform;

		Requirement requirement = requirementObj.AddComponent<Requirement>();

		// the save key: the row's item and the type, numbered on when repeated
		string itemName;
		data.TryGetValue(Constants.CSV_KEY_ITEM, out itemName);
		requirementObj.name = requirement.itemName = UniqueName((string.IsNullOrEmpty(itemName) ? "REQUIREMENT" : itemName) + "." + type);

		string values;
		if(data.TryGetValue(Constants.CSV_KEY_REQ_VALUE, out values)) {
			foreach(string value in values.Split(';')) {
				requirement.AddValue(value.Trim());
			}
		}

		string description;
		data.TryGetValue(Constants.CSV_KEY_REQ_DESCRIPTION, out description);
		requirement.description = string.IsNullOrEmpty(description) ? type.ToString() : description;
		requirement.doNotWipe = Macro.TryGetFloat(data, Constants.CSV_KEY_REQ_DO_NOT_WIPE) > 0;

		AddItem(requirement);

		// last: setting the type subscribes the requirement and checks its progress against its values
		requirement.type = type;
		return requirement;
	}

	string UniqueName(string itemName) {
		string result = itemName;
		for(int i = 2; items.ContainsKey(result); i++) {
			result = itemName + "#" + i;
		}
		return result;
	}

	public override void Load() {
		jArrayKey = Constants.JSON_KEY_REQUIREMENT_ARRAY;
		base.Load();
	}

	//SAVED

	protected override bool ShouldSave(Requirement item) {
		return item.isComplete || item._progress != 0 || item.info.Count > 0;
	}

	protected override void SaveItem(Requirement item, ItemSavingWrapper itemWrapper) {
		Dictionary<string, string> items = new Dictionary<string, string>();
		items[Constants.JSON_KEY_REQ_PROGRESS] = item._progress.ToString("R", CultureInfo.InvariantCulture);
		items[Constants.JSON_KEY_REQ_COMPLETE] = FromBool(item.isComplete);
		// table cells never hold '|'
		items[Constants.JSON_KEY_REQ_INFO] = string.Join("|", item.info.ToArray());
		itemWrapper.items = items;
	}

	protected override void RestoreItem(Requirement item, ItemSavingWrapper itemWrapper) {
		Dictionary<string, string> items = itemWrapper.items;
		string value;
		float progress;
		if(items.TryGetValue(Constants.JSON_KEY_REQ_PROGRESS, out value) && float.TryParse(value, NumberStyles.Float, CultureInfo.InvariantCulture, out progress)) {
			item._progress = progress;
		}
		// completed while loading (e.g. REQ_LEVEL 1) stays complete
		if(items.TryGetValue(Constants.JSON_KEY_REQ_COMPLETE, out value) && ToBool(value)) {
			item.isComplete = true;
		}
		if(items.TryGetValue(Constants.JSON_KEY_REQ_INFO, out value) && value != string.Empty) {
			item.info.Clear();
			item.info.AddRange(value.Split('|'));
		}
	}

	protected override void OnRestoreItem(Requirement item) {
		// re-checks what may have changed unseen and fills in the merchandise names
		item.PostLoad();
	}

	// the encore wipes the progress of every requirement except those marked doNotWipe
	public override void Reset() {
		Dictionary<string, ItemSavingWrapper> savedWrappers = ESHelper.ReadItemManagerValues(jArrayKey);
		if(savedWrappers == null) {
			return;
		}
		foreach(string itemName in new List<string>(savedWrappers.Keys)) {
			Requirement item = GetItem(itemName);
			if(item == null || !item.doNotWipe) {
				savedWrappers.Remove(itemName);
			}
		}
		ESHelper.SaveItemManagerValues(jArrayKey, savedWrappers);
	}
}
