using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The encore: the run starts over for encore points. The points and the reset count are added
/// first, so the save that ProfileManager.ResetData writes keeps them; each manager's Reset then
/// wipes what it does not keep, and the scene is loaded again so every manager loads the wiped
/// profile, as at start-up. Each encore also gives the boosts ResetPopUp tells of.
/// </summary>
public class ResetManager : Manager<ResetManager> {

	// the encore's boosts (RESET_COLLECTIBLE_BONUS_MPRICE, _MRATE, _TAP): passives the encore keeps,
	// running with the number of encores as their multiplier
	List<Bonus> boosts = new List<Bonus>();

	// RESET_EP_BASE + RESET_EP_LEVEL_FACTOR x level + RESET_EP_MERCH_FACTOR x merchandise levels, whole points
	public double encorePoints {
		get {
			GameValueManager values = Singleton<GameValueManager>.instance;
			double points = values.GetValue(GameValueManager.GameValueType.RESET_EP_BASE)
				+ values.GetValue(GameValueManager.GameValueType.RESET_EP_LEVEL_FACTOR) * Singleton<LessonManager>.instance.lessonLevel
				+ values.GetValue(GameValueManager.GameValueType.RESET_EP_MERCH_FACTOR) * Singleton<MerchandiseManager>.instance.TotalMerchandiseLevels;
			return Math.Floor(Math.Max(0, points));
		}
	}

	public void ResetSequence() {
		Singleton<CurrencyManager>.instance.GainCurrency(CurrencyManager.CurrencyType.RESET, encorePoints);
		foreach(Bonus boost in boosts) {
			boost.Activate(boost._isActive ? boost.multiplier + 1 : 1);
		}
		Singleton<StatisticsManager>.instance.AddValue(StatisticsManager.StatisticType.RESETS_ALLTIME, 1);

		Singleton<ProfileManager>.instance.ResetData();
		// nothing may save the old run over the wiped profile before the reload
		Singleton<ProfileManager>.instance.isReady = false;

		// the objects in memory still hold the old run: build the scene again from the wiped save
		Application.LoadLevel(Application.loadedLevel);
	}

	// built before BonusManager restores them: a bonus of a table row, marked BONUS_DO_NOT_WIPE
	void AddBoost(BonusManager.BonusType type, GameValueManager.GameValueType value) {
		Dictionary<string, string> data = new Dictionary<string, string>();
		data[Constants.CSV_KEY_ITEM] = "ENCORE";
		data[Constants.CSV_KEY_BONUS_TYPE] = type.ToString();
		data[Constants.CSV_KEY_BONUS_VALUE] = Singleton<GameValueManager>.instance.GetValue(value).ToString();
		data[Constants.CSV_KEY_BONUS_DO_NOT_WIPE] = "1";
		boosts.Add(Singleton<BonusManager>.instance.GetBonus(data));
	}

	public override void Load() {
		AddBoost(BonusManager.BonusType.BONUS_MERCH_SALE_PRICE_PASSIVE, GameValueManager.GameValueType.RESET_COLLECTIBLE_BONUS_MPRICE);
		AddBoost(BonusManager.BonusType.BONUS_MERCH_SALE_RATE_PASSIVE, GameValueManager.GameValueType.RESET_COLLECTIBLE_BONUS_MRATE);
		AddBoost(BonusManager.BonusType.BONUS_TAP_PASSIVE, GameValueManager.GameValueType.RESET_COLLECTIBLE_BONUS_TAP);
		base.Load();
	}
}
