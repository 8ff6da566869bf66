using System;
using UnityEngine;

/// <summary>
/// The encore: the run starts over for encore points. The points and the reset count are added
/// first, so the save that ProfileManager.ResetData writes keeps them; each manager's Reset then
/// wipes what it does not keep, and the scene is loaded again so every manager loads the wiped
/// profile, as at start-up.
/// </summary>
public class ResetManager : Manager<ResetManager> {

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
		Singleton<StatisticsManager>.instance.AddValue(StatisticsManager.StatisticType.RESETS_ALLTIME, 1);

		Singleton<ProfileManager>.instance.ResetData();
		// nothing may save the old run over the wiped profile before the reload
		Singleton<ProfileManager>.instance.isReady = false;

		// the objects in memory still hold the old run: build the scene again from the wiped save
		Application.LoadLevel(Application.loadedLevel);
	}
}
