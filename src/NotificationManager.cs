using UnityEngine;
using System.Collections.Generic;
#if PRIME31_TOOLKIT
using Prime31;
#endif

public class NotificationItem : Item {
	public string id;
	public string _title;
	public string _description;
	public string sound;
	public NotificationManager.NotificationType type;

	public string title {
		get { return Localization.Get(_title); }
		set { _title = value; }
	}

	public string description {
		get { return Localization.Get(_description); }
		set { _description = value; }
	}
}

public class NotificationManager : ItemManager<NotificationManager, NotificationItem> {
    public enum NotificationType {
        None,
        Inactive,
        Timing,
        Gift,
    }

	public Dictionary<NotificationType, List<NotificationItem>> notifItems = new Dictionary<NotificationType, List<NotificationItem>>();

	public override void Load() {
		jArrayKey = Constants.JSON_KEY_NOTIFICATION_ARRAY;
		foreach(Dictionary<string, string> data in Macro.ReadCSVFile("Notifications")) {
			NotificationItem nItem = CreateItemFromData(data);
			AddItem(nItem);
		}
		base.Load();
	}

	NotificationItem CreateItemFromData(Dictionary<string, string> data) {
		GameObject itemObj = new GameObject();
		itemObj.transform.parent = gameObject.transform;
		itemObj.name = data[Constants.CSV_KEY_ITEM];
		NotificationItem nItem = itemObj.AddComponent<NotificationItem>();
		nItem.title = data[Constants.CSV_KEY_VALUE];
		nItem.itemName = nItem.id = data[Constants.CSV_KEY_ITEM];
		nItem.description = data[Constants.CSV_KEY_DESCRIPTION];
		nItem.sound = data[Constants.CSV_KEY_SOUND];
		nItem.type = (NotificationType)System.Enum.Parse(typeof(NotificationType), data[Constants.CSV_KEY_TYPE]);

		if(notifItems.ContainsKey(nItem.type)) {
			List<NotificationItem> list = notifItems[nItem.type];
			list.Add(nItem);
		} else {
			List<NotificationItem> list = new List<NotificationItem>();
			list.Add(nItem);
			notifItems.Add(nItem.type, list);
		}
		return nItem;
	}
	
	//SAVED
	protected override void SaveItem(NotificationItem item, ItemSavingWrapper itemWrapper) {
		Dictionary<string, string> items = new Dictionary<string, string> ();
		items[Constants.JSON_KEY_UNLOCKED] = FromBool(item.isUnlocked);
		itemWrapper.items = items;
	}

	protected override void RestoreItem(NotificationItem item, ItemSavingWrapper itemWrapper) {
		Dictionary<string, string> items = itemWrapper.items;
		item.isUnlocked = ToBool(items[Constants.JSON_KEY_UNLOCKED]);
	}

}//end NotificationManager
