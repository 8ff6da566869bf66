/*
 * Keeps one running double per statistic type in a dictionary and fills it by subscribing, in
 * Load, to events from the currency, merchandise, lesson, star power, tap, game event and time
 * singletons, plus a once-per-second repeating call for elapsed time. Every write goes through
 * SetValue, which skips unchanged values and raises OnStatChanged. Load must run before any
 * GetValue or AddValue, because it seeds every type with 0. Save writes all types as a string map,
 * Restore reads them back, and Reset strips the per-run entries from the saved map so that only
 * ALLTIME keys remain.
 */
using System;
using System.Collections.Generic;

public class StatisticsManager : Manager<StatisticsManager>
{
	public delegate void delegateOnStatChanged(StatisticType type, double value);
	public delegateOnStatChanged OnStatChanged;

	Dictionary<StatisticType, double> dict = new Dictionary<StatisticType, double>();

	public enum StatisticType
	{
		NONE,

		HIGHEST_TPS_ALLTIME,
		HIGHEST_CPS_ALLTIME,
		HIGHEST_MERCH_CPS_ALLTIME,
		HIGHEST_OFFLINE_CPS_ALLTIME,
		RESETS_ALLTIME,

		CASH_ALLTIME,
		PREMIUM_ALLTIME,
		CASH_SPENT_ALLTIME,
		PREMIUM_SPENT_ALLTIME,

		LESSONS_ALLTIME,
		MERCH_UPGRADES_ALLTIME,

		TAPS_ALLTIME,
		TIPS_ALLTIME,
		EVENTS_ALLTIME,
		PROMOS_ALLTIME,
		CAREER_GOALS_ALLTIME,

		GAMETIME_ALLTIME,
		REALTIME_ALLTIME,

		CASH,
		PREMIUM,
		CASH_SPENT,
		PREMIUM_SPENT,

		LESSONS,
		MERCH_UPGRADES,

		TAPS,
		TIPS,
		EVENTS,
		PROMOS,
		CAREER_GOALS,

		GAMETIME,
		REALTIME,

		TIME_SINCE_RESET
	}

	/// <summary>
	/// A missing or empty stat type column gives NONE, while text that is not a member name makes
	/// Enum.Parse throw.
	/// </summary>
	public StatisticType GetStaticsticType(Dictionary<string, string> data)
	{
		string Str;
		data.TryGetValue(Constants.CSV_KEY_STAT_TYPE, out Str);

		if (string.IsNullOrEmpty(Str))
		{
			return StatisticType.NONE;
		}

		return (StatisticType)Enum.Parse(typeof(StatisticType), Str);
	}

	/// <summary>
	/// Throws for a type not yet in the dictionary; Load seeds all types with 0, so this happens
	/// only before Load.
	/// </summary>
	public double GetValue(StatisticType type)
	{
		return dict[type];
	}

	public void SetValue(StatisticType type, double value)
	{
		// Equal values return early, so listeners hear only real changes; a type not yet in the
		// dictionary is always written and announced, even when the value is 0.
		if (dict.ContainsKey(type) && dict[type] == value)
		{
			return;
		}

		dict[type] = value;

		if (OnStatChanged != null)
		{
			OnStatChanged(type, value);
		}
	}

	/// <summary>
	/// This is a read-modify-write through GetValue, so the type must already be present.
	/// </summary>
	public void AddValue(StatisticType type, double value)
	{
		SetValue(type, GetValue(type) + value);
	}

	public override void Load()
	{
		// Seeding every type first lets the handlers below use AddValue; each seed is also
		// announced through OnStatChanged, since no key exists yet on a first Load.
		foreach(StatisticType type in Macro.EnumArray<StatisticType>())
		{
			SetValue(type, 0);
		}

		Singleton<CurrencyManager>.instance.OnCurrencyChanged += (CurrencyManager.CurrencyType c, double value) => 
		{
			switch(c)
			{
			case CurrencyManager.CurrencyType.CASH:
				// Gains and spends arrive through one event and are told apart by sign; a spend is
				// added as it comes, so the spent totals move in the negative direction.
				if (value >= 0)
				{
					AddValue(StatisticType.CASH, value);
					AddValue(StatisticType.CASH_ALLTIME, value);

					SetValue(StatisticType.HIGHEST_CPS_ALLTIME, Math.Max(GetValue(StatisticType.HIGHEST_CPS_ALLTIME), Singleton<CurrencyManager>.instance.cps));
				}
				else
				{
					AddValue(StatisticType.CASH_SPENT, value);
					AddValue(StatisticType.CASH_SPENT_ALLTIME, value);
				}
				break;
			case CurrencyManager.CurrencyType.PREMIUM:
				if (value >= 0)
				{
					AddValue(StatisticType.PREMIUM, value);
					AddValue(StatisticType.PREMIUM_ALLTIME, value);
				}
				else
				{
					AddValue(StatisticType.PREMIUM_SPENT, value);
					AddValue(StatisticType.PREMIUM_SPENT_ALLTIME, value);
				}
				break;
			}
		};

		Singleton<MerchandiseManager>.instance.OnMerchPurchased += (Merchandise value) =>
		{
			// MERCH_UPGRADES mirrors the total merchandise level count rather than counting
			// events, and the all-time value grows by the difference: with 10 stored and 12 levels
			// now, it rises by 2.
			double v = GetValue(StatisticType.MERCH_UPGRADES);
			int m = Singleton<MerchandiseManager>.instance.TotalMerchandiseLevels;
			SetValue(StatisticType.MERCH_UPGRADES, m);
			SetValue(StatisticType.MERCH_UPGRADES_ALLTIME, GetValue(StatisticType.MERCH_UPGRADES_ALLTIME) + m - v);
		};

		Singleton<MerchandiseManager>.instance.OnMerchUpgraded += (Merchandise value, int times) =>
		{
			double v = GetValue(StatisticType.MERCH_UPGRADES);
			int m = Singleton<MerchandiseManager>.instance.TotalMerchandiseLevels;
			SetValue(StatisticType.MERCH_UPGRADES, m);
			SetValue(StatisticType.MERCH_UPGRADES_ALLTIME, GetValue(StatisticType.MERCH_UPGRADES_ALLTIME) + m - v);
		};

		Singleton<MerchandiseManager>.instance.OnTotalCPSChanged += (double cps) => 
		{
			SetValue(StatisticType.HIGHEST_MERCH_CPS_ALLTIME, Math.Max(GetValue(StatisticType.HIGHEST_MERCH_CPS_ALLTIME), Singleton<MerchandiseManager>.instance.totalCPS));
			// The offline record is copied from the merchandise cps record after that record has
			// been raised.
			SetValue(StatisticType.HIGHEST_OFFLINE_CPS_ALLTIME, GetValue(StatisticType.HIGHEST_MERCH_CPS_ALLTIME));
		};

		Singleton<LessonManager>.instance.OnLevelUp += (float value) => 
		{
			AddValue(StatisticType.LESSONS, 1);
			AddValue(StatisticType.LESSONS_ALLTIME, 1);
		};

		Singleton<StarPowerManager>.instance.OnStarPowerComplete += (StarPower value) => 
		{
			AddValue(StatisticType.CAREER_GOALS, 1);
			AddValue(StatisticType.CAREER_GOALS_ALLTIME, 1);
		};

		Singleton<TapController>.instance.OnTap += () => 
		{
			AddValue(StatisticType.TAPS, 1);
			AddValue(StatisticType.TAPS_ALLTIME, 1);

			SetValue(StatisticType.HIGHEST_TPS_ALLTIME, Math.Max(GetValue(StatisticType.HIGHEST_TPS_ALLTIME), Singleton<TapController>.instance.tps));
		};

		Singleton<GameEventManager>.instance.OnGameEventActivate += (GameEvent ge, float multiplier) => 
		{
			switch(ge.type)
			{
			case GameEventManager.GameEventType.GEEvent:
				AddValue(StatisticType.EVENTS, 1);
				AddValue(StatisticType.EVENTS_ALLTIME, 1);
				break;
			case GameEventManager.GameEventType.GEPromotion:
				AddValue(StatisticType.PROMOS, 1);
				AddValue(StatisticType.PROMOS_ALLTIME, 1);
				break;
			}
		};

		Singleton<TapController>.instance.OnTipOpened += () => 
		{
			AddValue(StatisticType.TIPS, 1);
			AddValue(StatisticType.TIPS_ALLTIME, 1);
		};

		// Offline time goes into the real-time counters and time since reset, but not into
		// GAMETIME.
		Singleton<TimeController>.instance.OnOfflineEnd += (float dt) => 
		{
			AddValue(StatisticType.REALTIME, dt);
			AddValue(StatisticType.REALTIME_ALLTIME, dt);
			AddValue(StatisticType.TIME_SINCE_RESET, dt);
		};

		// Unity calls UpdateTime by name about once a second, starting almost at once, so renaming
		// that method stops the time counters.
		InvokeRepeating("UpdateTime", 0.01f, 1);

		base.Load();
	}

	void UpdateTime()
	{
		AddValue(StatisticType.GAMETIME, 1);
		AddValue(StatisticType.GAMETIME_ALLTIME, 1);

		AddValue(StatisticType.REALTIME, 1);
		AddValue(StatisticType.REALTIME_ALLTIME, 1);

		AddValue(StatisticType.TIME_SINCE_RESET, 1);
	}

	public override void Save()
	{
		Dictionary<string, string> dictAll = new Dictionary<string, string>();

		foreach(StatisticType type in Macro.EnumArray<StatisticType>())
		{
			string key = type.ToString();

			dictAll[key] = GetValue(type).ToString();
		}

		ESHelper.SaveManagerValues(Constants.JSON_KEY_STATISTIC_ARRAY, dictAll);
		base.Save();
	}

	public override void Restore()
	{
		// Types missing from the saved map keep their current value, and a saved value that fails
		// to parse is stored as 0.
		Dictionary<string, string> dictAll = ESHelper.ReadManagerValues(Constants.JSON_KEY_STATISTIC_ARRAY);

		if (dictAll != null)
		{
			foreach(StatisticType type in Macro.EnumArray<StatisticType>())
			{
				string key = type.ToString();

				if (dictAll.ContainsKey(key))
				{
					double val = 0;
					double.TryParse(dictAll[key], out val);

					SetValue(type, val);
				}
			}
		}

		base.Restore();
	}

	public override void Reset()
	{
		// Works only on the saved map, not on the values in memory: every key whose name lacks
		// ALLTIME is removed and the map is written back. A later Restore then leaves those types
		// at whatever they hold. With nothing saved, it does nothing.
		Dictionary<string, string> dictAll = ESHelper.ReadManagerValues(Constants.JSON_KEY_STATISTIC_ARRAY);

		if (dictAll == null)
		{
			return;
		}

		foreach(StatisticType type in Macro.EnumArray<StatisticType>())
		{
			if (!type.ToString().Contains("ALLTIME"))
			{
				dictAll.Remove(type.ToString());
			}
		}

		ESHelper.SaveManagerValues(Constants.JSON_KEY_STATISTIC_ARRAY, dictAll);
	}
}
