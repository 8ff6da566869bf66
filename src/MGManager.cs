/*
 * Loads minigame data from four CSV files into child GameObjects. MiniGames rows become MGItems,
 * which are kept in minigameList and registered as items. MiniGameRewards rows become MGRewards,
 * indexed both by name and by icon. The two VIP lounge files fill rarity-weighted lists that the
 * random VIP pickers draw from. RewardForIcon then turns an icon and a score percentage into one
 * reward.
 */
using System;
using System.Collections.Generic;

using UnityEngine;

public class MGManager : ItemManager<MGManager, MGItem> {

    public enum MGType {
        MGTapSpeed
    }

    [SerializeField]
    public List<MGItem> minigameList = new List<MGItem>();

    [SerializeField]List<VIPLoungeItem> vipRewards = new List<VIPLoungeItem>();
    
    [SerializeField]List<MGReward> vipRewardsForDuplicates = new List<MGReward>();

    public Dictionary <string, List<MGReward>> rewards = new Dictionary<string, List<MGReward>>();
    public Dictionary<string, MGReward> rewardsByName = new Dictionary<string, MGReward>();

    public override void Load() {
        base.Load();

        foreach (var data in Macro.ReadCSVFile("MiniGames")) {
            string key = data[Constants.CSV_KEY_ITEM];
            GameObject go = new GameObject();
            go.transform.parent = gameObject.transform;
            MGItem mg = go.AddComponent<MGItem>();
            go.name = mg.itemName = key;
            mg.duration = Macro.TryGetFloat(data, Constants.CSV_KEY_DURATION);
            // Enum.Parse throws when a row's type text names no MGType member.
            mg.type = (MGType)Enum.Parse(typeof(MGType), data[Constants.CSV_KEY_TYPE]);
            mg.music = data["MUSIC"];
            mg.bpm = (int) Macro.TryGetFloat(data, "BPM");
            mg.title = data[Constants.CSV_KEY_TITLE];
            mg.description = data[Constants.CSV_KEY_DESCRIPTION];
            mg.introduction = data["MG_INTRO"];
            mg.icon = data["ICON"];
            mg.iconEventButton = data["ICON_EVENT_BUTTON"];
            mg.iconEntry = data["ICON_ENTRY"];
            mg.iconInstruction = data["ICON_INSTRUCTION"];
            mg.highscore = Macro.TryGetFloat(data, "HIGHSCORE");

            minigameList.Add(mg);
            AddItem(mg);
        }

        foreach (var data in Macro.ReadCSVFile("MiniGameRewards")) {
            string key = data[Constants.CSV_KEY_ITEM];
            // A repeated reward key does not create a new reward; the row only adds one more bonus
            // to the reward already loaded under that key.
            if(rewardsByName.ContainsKey(key)) {
                MGReward reward = rewardsByName[key];
                reward.bonuses.Add(Singleton<BonusManager>.instance.GetBonus(data, -1));
            } else  {
                GameObject go = new GameObject();
                go.transform.parent = gameObject.transform;
                MGReward mgr = go.AddComponent<MGReward>();
                
                go.name = mgr.itemName = key;
                mgr.percentage = Macro.TryGetFloat(data, Constants.CSV_KEY_VALUE);
                mgr.icon = data[Constants.CSV_KEY_ICON];
                mgr.rarity = Macro.TryGetFloat(data, Constants.CSV_KEY_RARITY);
                mgr.bonuses.Add(Singleton<BonusManager>.instance.GetBonus(data, -1));

                // Rewards are grouped by icon in file order, which is the order RewardForIcon
                // scans.
                if (!rewards.ContainsKey(mgr.icon)) {
                    rewards[mgr.icon] = new List<MGReward>();
                }
                rewards[mgr.icon].Add(mgr);
                
                rewardsByName[mgr.itemName] = mgr;
            }

        }

        foreach (var data in Macro.ReadCSVFile("VIPLounge")) {
            string key = data[Constants.CSV_KEY_ITEM];
            GameObject go = new GameObject();
            go.transform.parent = gameObject.transform;
            VIPLoungeItem vip = go.AddComponent<VIPLoungeItem>();
            go.name = vip.itemName = key;
            vip.rarity = Macro.TryGetFloat(data, Constants.CSV_KEY_RARITY);
            vip.value = data[Constants.CSV_KEY_VALUE];

            vipRewards.Add(vip);
        }

        // Unlike MiniGameRewards, these rows are never merged by key, so every row adds a separate
        // entry with one bonus.
        foreach (var data in Macro.ReadCSVFile("VIPLoungeDuplicateRewards")) {
            string key = data[Constants.CSV_KEY_ITEM];
            GameObject go = new GameObject();
            go.transform.parent = gameObject.transform;
           
            MGReward mgr = go.AddComponent<MGReward>();

            go.name = mgr.itemName = key;
            mgr.bonuses.Add(Singleton<BonusManager>.instance.GetBonus(data, -1));
            mgr.icon = data[Constants.CSV_KEY_ICON];
            mgr.rarity = Macro.TryGetFloat(data, Constants.CSV_KEY_RARITY);

            vipRewardsForDuplicates.Add(mgr);
        }
    }

    public PlayerItem GetRandomVipReward() {
        // Picks a VIP lounge row by rarity, then resolves its value text to a player item.
        VIPLoungeItem vipItemLoaded = vipRewards.GetRandomRarityItem();
        PlayerItem playerItem = Singleton<PlayerItemManager>.instance.GetItem(vipItemLoaded.value);
        return playerItem;
    }

    public Bonus GetRandomVipDuplicateReward() {
        // Returns the first bonus of the chosen reward, or null when that reward has no bonuses.
        MGReward vipItemLoaded = vipRewardsForDuplicates.GetRandomRarityItem();

        return vipItemLoaded.bonus;
        
    }

    public MGReward RewardForIcon(string iconString, float percentage) {

        // Throws KeyNotFoundException for an icon that has no reward rows.
        List<MGReward> rewardsThisIcon = rewards[iconString];

        // Scans from the last reward to the first and returns the first one whose threshold is
        // strictly below the percentage. With thresholds [0, 50, 80] and a percentage of 60, 80
        // fails and 50 is returned. The highest qualifying threshold is found only when an icon's
        // rows are listed in ascending order.
        for (int i = rewardsThisIcon.Count - 1; i >= 0; i--) {

            MGReward rew = rewardsThisIcon[i];

            if (percentage > rew.percentage) {
                return rew;
            }
        }

        // No threshold was below the percentage (for example, 0 against [0, 50, 80]), so the error
        // is logged and the first reward is returned.
        Debug.LogError("Reward error? " + percentage + " " + iconString);

        return rewardsThisIcon[0];
    }
}
