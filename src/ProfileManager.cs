/*
 * Drives loading, restoring and saving for every MonoBehaviour under this object by sending
 * "Load", "Restore", "Save" and "Reset" messages that components may or may not handle. Start runs
 * Load then Restore, schedules an autosave every 300 seconds, marks the profile ready, raises
 * OnProfileLoaded and initialises TimeController. The application callbacks save and call
 * TimeController.OfflineBegin when the app quits, loses focus or pauses, and call OfflineEnd when
 * it returns. Pausing also schedules local notifications for inactivity, a timed event and the
 * next gift, and resuming clears them.
 */
using System;
using SimpleJSON;
using UnityEngine;
using System.Collections.Generic;
using Extensions.JSON;

public class ProfileManager : Singleton<ProfileManager>
{
    public bool isReady;
    public delegate void delegateOnProfileLoaded();
    public delegateOnProfileLoaded OnProfileLoaded;
    //Monobehaviour
	void Start()
	{		
        // Load must come before Restore: PlayerManager, for one, restores into the slots its Load
        // creates.
        LoadData();
		RestoreData();
		// The first autosave fires 300 seconds after Start, then every 300 seconds.
		InvokeRepeating("AutoSave", 300, 300);
        // isReady stays false until restore is done, so lifecycle callbacks and autosave cannot
        // save half-loaded state.
        isReady = true;
        if (OnProfileLoaded != null)
            OnProfileLoaded();
		Singleton<TimeController>.instance.Initialize();
	}

	public void AutoSave()
	{
		if( isReady == true )
		{
			SaveData();
			Debug.Log("Auto Save");
		}
	}

    void Update()
    {
		if (Input.GetKeyDown(KeyCode.Escape))
		{
            Singleton<PYUIController>.instance.Show<QuitPopUp>();
		}

        if (Input.GetKeyDown(KeyCode.Menu))
        {
            print("Menu Button Pressed");
            SaveData(true);
        }
        if (Input.GetKeyDown(KeyCode.Home))
        {
            print("Home Button Pressed");
            SaveData(true);
        }
    }

	public void LoadData () 
	{
		// GetComponentsInChildren also returns components on this object itself, and
		// DontRequireReceiver lets components without a Load method be skipped silently.
		foreach (MonoBehaviour manager in transform.GetComponentsInChildren<MonoBehaviour>())
		{
			manager.SendMessage("Load", SendMessageOptions.DontRequireReceiver);
		}
    }

	public void SaveData(bool offlineBegin = false)
	{
		foreach (MonoBehaviour manager in transform.GetComponentsInChildren<MonoBehaviour>())
		{
			manager.SendMessage("Save", SendMessageOptions.DontRequireReceiver);
		}

		// The offline clock starts only for saves made because the app is leaving the foreground,
		// not for autosaves.
		if(offlineBegin)
		{
			Singleton<TimeController>.instance.OfflineBegin();	
			GC.Collect();		
		}
	}

    public void RestoreData()
	{
		foreach (MonoBehaviour manager in transform.GetComponentsInChildren<MonoBehaviour>())
		{
			manager.SendMessage("Restore", SendMessageOptions.DontRequireReceiver);
		}
	}

    public void ResetData()
    {
        // Save all data to ensure everything created
        foreach (MonoBehaviour manager in transform.GetComponentsInChildren<MonoBehaviour>())
        {
            manager.SendMessage("Save", SendMessageOptions.DontRequireReceiver); 
        }

        // The Reset pass runs only after every component has saved once.
        foreach (MonoBehaviour manager in transform.GetComponentsInChildren<MonoBehaviour>())
        {
            manager.SendMessage("Reset", SendMessageOptions.DontRequireReceiver);
        } 
    }

    void OnApplicationExit()
    {
        if (isReady == false)
            return;

        SaveData(true);
    }

    void OnApplicationQuit()
    {
        if (isReady == false)
            return;

        SaveData(true);
    }

    void OnApplicationFocus(bool didFocus)
	{
        if (isReady == false)
            return;

		if(didFocus == false)
		{
			SaveData(true);
		}
		else
		{
			Singleton<TimeController>.instance.OfflineEnd();
		}
	}

	void OnApplicationPause(bool didPause)
	{
        // Notifications are configured before the isReady check, so they are scheduled or cleared
        // even before the profile has loaded.
        ConfigNotificationOnApplicationPause(didPause);

        if (isReady == false)
            return;

		if(didPause == true)
		{
			SaveData(true);
		}
		else
		{
			Singleton<TimeController>.instance.OfflineEnd();
		}
	}

    void ConfigNotificationOnApplicationPause(bool didPause)
    {
        if (didPause)
        {
            // A stored value above zero enables notifications; since runInBackgroundEnabled is
            // always true, this setting alone decides.
            bool isNotificationEnabled = Singleton<GameValueManager>.instance.GetValue(GameValueManager.GameValueType.IS_NOTIFICATION_ENABLED) > 0.0f;
            bool runInBackgroundEnabled = true;
            if (isNotificationEnabled && runInBackgroundEnabled)
            {
                ScheduleLocalNotification();
            }
        }
        else
        {
            // Returning to the app removes every pending local notification, including ones from
            // earlier pauses.
            NativeToolkit.ClearAllLocalNotifications();
        }
    }

    void ScheduleLocalNotification()
    {
        int timeInactiveMin = 5760; // NOTE: 4 days = 5760 minutes
        int timeInactiveMax = 20160; // NOTE: 14 days = 20160 minutes
        timeInactiveMin = GetDelayInMinutes(timeInactiveMin);
        timeInactiveMax = GetDelayInMinutes(timeInactiveMax);
        // The time left is divided by 60 and rounded up, e.g. 90 becomes 2, then adjusted like the
        // other delays.
        float timeTidbits = Singleton<MerchandiseManager>.instance.TimeLeft(true);
        int delayTidbitsSec = Mathf.CeilToInt(timeTidbits / 60.0f);
        delayTidbitsSec = GetDelayInMinutes(delayTidbitsSec);

        Dictionary<NotificationManager.NotificationType, List<NotificationItem>> notifItems = Singleton<NotificationManager>.instance.notifItems;
        if (notifItems.ContainsKey(NotificationManager.NotificationType.Inactive))
        {

            List<NotificationItem> inactiveItems = notifItems[NotificationManager.NotificationType.Inactive];
            if (inactiveItems.Count > 0)
            {
                // The two indices are drawn independently, so both notifications can use the same
                // entry.
                int index1 = UnityEngine.Random.Range(0, inactiveItems.Count);
                int index2 = UnityEngine.Random.Range(0, inactiveItems.Count);
                NotificationItem item1 = inactiveItems[index1];
                NotificationItem item2 = inactiveItems[index2];
            
                // Ids 1 and 2 are the inactivity reminders, 3 the timed one and 4 the gift one.
                NativeToolkit.ScheduleLocalNotification(item1.title, item1.description, 1, timeInactiveMin, item1.sound);
                NativeToolkit.ScheduleLocalNotification(item2.title, item2.description, 2, timeInactiveMax, item2.sound);
            }
        }

        // The timed notification is skipped when no time is left.
        if (notifItems.ContainsKey(NotificationManager.NotificationType.Timing) && timeTidbits != 0)
        {
            List<NotificationItem> miscItems = notifItems[NotificationManager.NotificationType.Timing];
            if (miscItems.Count > 0)
            {
                int index = UnityEngine.Random.Range(0, miscItems.Count);
                NotificationItem item = miscItems[index];
                NativeToolkit.ScheduleLocalNotification(item.title, item.description, 3, delayTidbitsSec, item.sound);
            }
        }

		// A gift reminder is scheduled only while the free daily gift is not yet available and a
		// positive delay remains.
		if (!Singleton<DailyGiftManager>.instance.IsFreeDailyGift)
        {
			if (notifItems.ContainsKey(NotificationManager.NotificationType.Gift)) {
				int delay = GetNextGiftInMinitues ();
				List<NotificationItem> giftItems = notifItems [NotificationManager.NotificationType.Gift];
				if (giftItems.Count > 0 && delay != 0) {
					int index = UnityEngine.Random.Range (0, giftItems.Count);
					NotificationItem item = giftItems [index];
					NativeToolkit.ScheduleLocalNotification (item.title, item.description, 4, delay, item.sound);
					Debug.LogWarning ("title:" + item.title + " Desc:" + item.description + " delay:" + delay + " sound:" + item.sound);
				}
			}
		}
    }

	int GetNextGiftInMinitues()
	{
		// The next gift is due one day after lastDay; if that moment has already passed the delay
		// stays 0. For example, due 150 minutes from now gives 150.
		DateTime nextDay = Singleton<TimeController>.instance.lastDay;
		nextDay = nextDay.AddDays(1);
		DateTime current = DateTime.UtcNow;
		int delay = 0;
		if (DateTime.Compare(current, nextDay) < 0)
		{
			// Convert.ToInt32 rounds the fractional minutes to the nearest whole number.
			delay = Convert.ToInt32(nextDay.Subtract(current).TotalMinutes);
		}
		
		return delay;		
	}

    /// <summary>
    /// Adds the minutes to the local time, lets ConvertToNotificationDate shift the delivery time,
    /// and returns the resulting gap in whole minutes; if the date is not shifted, the input comes
    /// back.
    /// </summary>
    int GetDelayInMinutes(int minutes)
    {
        DateTime currentDate = DateTime.Now;
        DateTime deliverDate = DateTime.Now.AddMinutes(minutes);
        // NOTE: need to alter deliver time to match notification
        deliverDate = FUUtilityManager.instance.ConvertToNotificationDate(deliverDate);
        TimeSpan t = deliverDate.Subtract(currentDate);
        return Convert.ToInt32(t.TotalMinutes);
    }
}
