/*
 * Owns one MGSpawner per minigame type, built from the MiniGameTimer CSV, and saves each spawner's
 * progress. A spawner firing asks MGController for a minigame. When a minigame begins, its spawner
 * advances to the next interval, and when the minigame ends, that interval's countdown starts.
 * Spawners are initialized whenever an unlock-related event reports that both the tutorial group
 * and the VIP lounge value are unlocked. Offline time claimed from TimeController is subtracted
 * from every counter.
 */
using System;
using System.Collections.Generic;

using UnityEngine;

public class MGSpawnerManager : ItemManager<MGSpawnerManager, MGSpawner> {

    public delegate void delegateOnUnlockStatusChanged(bool didUnlock);
    public delegateOnUnlockStatusChanged OnUnlockStatusChanged;

    public Dictionary<MGManager.MGType, MGSpawner> spawners = new Dictionary<MGManager.MGType, MGSpawner>();

    #region Minigames

    #region API

    public bool IsMinigameUnlocked {
        get { 
            return Singleton<TutorialForcedManager>.instance.isCompleteForGroup(1) && 
                Singleton<GameValueManager>.instance.GetValue(GameValueManager.GameValueType.IS_VIPLOUNGE_UNLOCKED) > 0;
        }
    }

    public float TimeUntilNextGame(MGManager.MGType type) {
        // Throws KeyNotFoundException for a type without a spawner. After Reset this returns -1.
        return spawners[type].counter;
    }

    void InitializeSpawners() {
        foreach (MGSpawner spawner in spawners.Values) {
            spawner.Initialize();
        }
        MonoBehaviour.print("Minigames Initialized");
    }

    public void ResetSpawners() {
        foreach (MGSpawner spawner in spawners.Values) {
            spawner.Reset();
        }
    }

    #endregion API

    public override void Load() {
        jArrayKey = name;

        foreach (var data in Macro.ReadCSVFile("MiniGameTimer")) {
            string key = data[Constants.CSV_KEY_ITEM];
			float duration = Macro.TryGetFloat(data, Constants.CSV_KEY_VALUE);
            MGManager.MGType type = (MGManager.MGType)Enum.Parse(typeof(MGManager.MGType), data[Constants.CSV_KEY_TYPE]);

            if (!spawners.ContainsKey(type)) {
                MGSpawner spawner = gameObject.AddComponent<MGSpawner>();
                spawner.itemName = key;
                spawner.type = type;
                // Index 0 holds a zero delay, so the first spawn fires on the next frame. Each CSV
                // row then appends its value times 60: rows of 5 and 10 give spawnTimes [0, 300,
                // 600].
                spawner.spawnTimes.Add(0);
                spawners[type] = spawner;
                spawner.OnSpawn += OnMinigameSpawned;
                AddItem(spawner);
            }
            spawners[type].spawnTimes.Add(duration * 60);
        }

        Singleton<TimeController>.instance.OnClaimOfflineTime += OnClaimOfflineTime;
        Singleton<MGController>.instance.OnMinigameBegin += OnMinigameBegin;
        Singleton<MGController>.instance.OnMinigameEnd += OnMinigameEnd;

        // Tutorial completion and changes to the VIP lounge value both re-check the unlock state
        // and broadcast it.
        Singleton<TutorialForcedManager>.instance.OnTutorialComplete += (int g) =>
        {
            if (OnUnlockStatusChanged != null)
            {
                OnUnlockStatusChanged(IsMinigameUnlocked);
            }
        };

        Singleton<GameValueManager>.instance.OnValueChanged += (GameValueManager.GameValueType t, float v)=>
        {
            if (t == GameValueManager.GameValueType.IS_VIPLOUNGE_UNLOCKED && OnUnlockStatusChanged != null)
            {
                OnUnlockStatusChanged(IsMinigameUnlocked);
            }
        };

        // Initializes spawners only when unlocked. Spawner.Initialize ignores repeat calls, so
        // repeated unlock events do not restart any countdown.
        OnUnlockStatusChanged += delegate(bool didUnlock)
        {
            if (didUnlock)
            {
                InitializeSpawners();
            }
        };

        base.Load();
    }
        
    void OnMinigameSpawned(MGSpawner spawner) {
        print("Minigame spawned: " + spawner.itemName);
		Singleton<MGController>.instance.GetMinigame(spawner.type);
    }

	void OnMinigameBegin(MGItem mg) {
		// Moves to the next interval as soon as play begins. The countdown itself starts only in
		// OnMinigameEnd.
		spawners[mg.type].Next();
	}

	void OnMinigameEnd(MGItem mg) {
		// Starts the countdown for the index chosen at begin. Spawn does nothing if that spawner
		// is already counting.
		spawners[mg.type].Spawn();
	}

    void OnClaimOfflineTime(float dt) {
        foreach (MGSpawner spawner in spawners.Values) {
            // Counters may go negative. A spawner that is counting then fires on its next Update,
            // and one that is not counting ignores the value until Spawn reloads it.
            spawner.counter -= dt;
        }
        print(name + " " + dt + " OnClaimOfflineTime");
    }

    protected override void SaveItem(MGSpawner item, ItemSavingWrapper itemWrapper) {
		Dictionary<string, string> data = new Dictionary<string, string>();
		// Stores the index, counter and both flags as text, and RestoreItem parses the same four
		// keys back.
		data["INDEX"] = item.spawnIndex.ToString();
		data["COUNTER"] = item.counter.ToString();
		data["SPAWNING"] = item.isSpawning ? bool.TrueString : bool.FalseString;
		data["DIDSPAWN"] = item.didSpawn ? bool.TrueString : bool.FalseString;
		itemWrapper.items = data;
    }

    protected override void RestoreItem(MGSpawner item, ItemSavingWrapper itemWrapper) {
		Dictionary<string, string> data = itemWrapper.items;
		item.spawnIndex = int.Parse(data["INDEX"]);
		item.counter = float.Parse(data["COUNTER"]);
		item.isSpawning = Convert.ToBoolean(data["SPAWNING"]);
		item.didSpawn = Convert.ToBoolean(data["DIDSPAWN"]);
    }
    #endregion Minigames
}
