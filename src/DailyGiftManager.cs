using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The prizes of the daily scratch card (DailyGifts table). One card a day is free: the count of
/// cards taken today (DAILY_GIFTS_TODAY) starts over on each new day.
/// </summary>
public class DailyGiftManager : ItemManager<DailyGiftManager, DailyGift> {

	public enum DailyGiftType {
		DailyGiftPremium
	}

	Dictionary<DailyGiftType, List<DailyGift>> dictionary = new Dictionary<DailyGiftType, List<DailyGift>>();

	// today's free card is not taken yet
	public bool IsFreeDailyGift {
		get {
			return Singleton<GameValueManager>.instance.GetValue(GameValueManager.GameValueType.DAILY_GIFTS_TODAY) < 1;
		}
	}

	public void ShowDailyGiftPopUp(DailyGiftType type) {
		Singleton<PYUIController>.instance.Show<DailyGiftPopUp>().type = type;
	}

	// the prize: a gift whose timed bonus still runs is left out (it would pay nothing), as
	// GameEventManager leaves out running events
	public DailyGift GetRandomDailyGift(DailyGiftType type) {
		List<DailyGift> gifts = new List<DailyGift>();
		foreach(DailyGift gift in GetDailyGifts(type)) {
			if(gift.bonus == null || !gift.bonus.isActive) gifts.Add(gift);
		}
		return Macro.GetRandomRarityItem(gifts);
	}

	// count gifts, none of them in exclude; each gift once while the table has enough, then again
	public List<DailyGift> GetRandomDailyGifts(DailyGiftType type, int count, List<DailyGift> exclude) {
		List<DailyGift> list = new List<DailyGift>();
		List<DailyGift> pool = new List<DailyGift>();
		while(list.Count < count) {
			if(pool.Count == 0) {
				foreach(DailyGift gift in GetDailyGifts(type)) {
					if(exclude == null || !exclude.Contains(gift)) pool.Add(gift);
				}
				if(pool.Count == 0) {
					Debug.LogError(name + ": no daily gift left to draw for " + type);
					break;
				}
			}
			DailyGift drawn = Macro.GetRandomRarityItem(pool);
			pool.Remove(drawn);
			list.Add(drawn);
		}
		return list;
	}

	List<DailyGift> GetDailyGifts(DailyGiftType type) {
		if(!dictionary.ContainsKey(type)) {
			dictionary[type] = new List<DailyGift>();
		}
		return dictionary[type];
	}

	void OnNewDay() {
		Singleton<GameValueManager>.instance.SetValue(GameValueManager.GameValueType.DAILY_GIFTS_TODAY, 0);
	}

	// the daily button of the event bar shows while today's card is free
	void UpdateFreeDailyGift() {
		if(Singleton<ProfileManager>.instance.isReady && Singleton<GameController>.instance != null) {
			Singleton<GameController>.instance.gameUI.freeDailyGift = IsFreeDailyGift;
		}
	}

	public override void Load() {
		foreach(Dictionary<string, string> data in Macro.ReadCSVFile("DailyGifts")) {

			GameObject giftObj = new GameObject();
			giftObj.transform.parent = gameObject.transform;

			DailyGift gift = giftObj.AddComponent<DailyGift>();
			giftObj.name = gift.itemName = data[Constants.CSV_KEY_ITEM];
			gift.type = (DailyGiftType)Enum.Parse(typeof(DailyGiftType), data[Constants.CSV_KEY_TYPE]);
			gift.icon = data[Constants.CSV_KEY_ICON];
			gift.description = data[Constants.CSV_KEY_DESCRIPTION];
			gift.rarity = Macro.TryGetFloat(data, Constants.CSV_KEY_RARITY);
			gift.bonus = Singleton<BonusManager>.instance.GetBonus(data);

			AddItem(gift);
			GetDailyGifts(gift.type).Add(gift);
		}

		Singleton<TimeController>.instance.OnNewDay += OnNewDay;
		Singleton<GameValueManager>.instance.OnValueChanged += delegate(GameValueManager.GameValueType type, float value) {
			if(type == GameValueManager.GameValueType.DAILY_GIFTS_TODAY) {
				UpdateFreeDailyGift();
			}
		};
		Singleton<ProfileManager>.instance.OnProfileLoaded += UpdateFreeDailyGift;
		base.Load();
	}
}
