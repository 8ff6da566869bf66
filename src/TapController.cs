/*
 * Turns taps into cash: each accepted Tap counts the tap, raises OnTap and gains tapValue cash
 * through the currency manager, along with a coin animation. A repeating CalculateTPS turns the
 * tap count into a smoothed taps-per-second figure, which Update maps to a None, Lo or Hi tap
 * level with hysteresis. Autotune repeats Tap while a press is held, at a rate read from game
 * values for the unlocked level. Bonus events adjust the tap multipliers and the autotune level.
 * Start must run first to load thresholds, start the repeating calls and subscribe.
 */
using System;
using System.Collections;
using System.Collections.Generic;

using UnityEngine;

public class TapController : Singleton<TapController>
{
	public delegate void delegateOnTapLevelChanged(TapLevel level);
	public delegate void delegateOnTipOpened();
	public delegate void delegateOnTap();

	public delegateOnTapLevelChanged OnTapLevelChanged;
	public delegateOnTipOpened OnTipOpened;
	public delegateOnTap OnTap;

	public enum TapLevel
	{
		None, Lo, Hi
	}

	[SerializeField]
	TapLevel _tapLevel;
	public TapLevel tapLevel
	{
		get
		{
			return _tapLevel;
		}
		// OnTapLevelChanged fires before the field is written, so a listener that reads tapLevel
		// still sees the old level.
		set
		{
			if (_tapLevel != value && OnTapLevelChanged != null)
			{
				OnTapLevelChanged(value);
			}
			_tapLevel = value;
		}
	}

	public double tapValueMultiplier = 1;

	public double tapValue
	{
		get
		{
			// Floored twice: a lesson base of 10 with a passive multiplier of 1.25 gives a base of
			// 12, and a tap multiplier of 1.5 then gives 18.
			return Math.Floor(baseTapValue * tapValueMultiplier);
		}
	}

	public double passiveTapValueMultiplier = 1;

	public double baseTapValue
	{
		get
		{
			return Math.Floor(Singleton<LessonManager>.instance.baseTapValue * passiveTapValueMultiplier);
		}
	}

	public double nextTapValue
	{
		get
		{
			return Math.Floor(Math.Floor(Singleton<LessonManager>.instance.baseTapValueForLevel((int)Singleton<LessonManager>.instance.lessonLevel + 1) * passiveTapValueMultiplier) * tapValueMultiplier);
		}
	}
		
	double tvIncreaseMultiplier = 0;
	double tvReductionMultiplier = 1;

	public float tps;					// Taps per second
	public float tpsHigh = 7;			// Above this tps the tap level becomes high
	public float tpsHighToLow = 4;		// The tap level stays high while tps stays above this
	public float tpsAutotune;			// Autotune taps per second

	[SerializeField]
	bool _isAutotuneDisabled;
	public bool isAutotuneDisabled
	{
		get
		{
			return _isAutotuneDisabled;
		}
		set
		{
			if (_isAutotuneDisabled != value)
			{
				_isAutotuneDisabled = value;
				Singleton<GameValueManager>.instance.SetValue(GameValueManager.GameValueType.IS_AUTOTUNE_DISABLED, _isAutotuneDisabled ? 1 : 0);
			}
		}
	}

	// Autotune level
	// 0 - Locked, >0 - Unlocked
	[SerializeField]
	int _autotuneLevel;
	public int autotuneLevel
	{
		get
		{
			return _autotuneLevel;
		}
		// Only raises the level; a lower or equal value is ignored.
		set
		{
			if (_autotuneLevel < value)
			{
				_autotuneLevel = value;
				UpdateAutotuneLevel();
			}
		}
	}

	int _autotuneLimitedLevel;
	bool _isAutotuneLimited
	{
		get
		{
			return _autotuneLimitedLevel > 0;
		}
	}

	public bool isAutotuneAvailable
	{
		get
		{
			// Autotune levels granted by bonuses count even while the unlocked level is still 0.
			return _autotuneLevel > 0 || _isAutotuneLimited;
		}
	}

	void OnBonusReceived(BonusManager.BonusType type, float value)
	{
		switch(type)
		{
		case BonusManager.BonusType.BONUS_AUTOTUNE:
			_autotuneLimitedLevel += (int)value;
			break;
		case BonusManager.BonusType.BONUS_TAP:
			tvIncreaseMultiplier += value;
			updateTapMultiplier();
			break;
		case BonusManager.BonusType.BONUS_TAP_REDUCTION:
			tvReductionMultiplier += value;
			updateTapMultiplier();
			break;
		default:
			break;
		}
	}

	void OnBonusActivate(Bonus bonus, float multiplier)
	{
		switch(bonus.type)
		{
		case BonusManager.BonusType.BONUS_AUTOTUNE_1:
		case BonusManager.BonusType.BONUS_AUTOTUNE_2:
		case BonusManager.BonusType.BONUS_AUTOTUNE_3:
		case BonusManager.BonusType.BONUS_AUTOTUNE_4:
			// The level comes from the suffix of the enum name, so BONUS_AUTOTUNE_3 gives 3.
			int levelUnlocked = int.Parse(bonus.type.ToString().Replace("BONUS_AUTOTUNE_", string.Empty));

			// Check if it's the next level: lv3 after lv2
			float lastLevel = Singleton<GameValueManager>.instance.GetValue(GameValueManager.GameValueType.IS_AUTOTUNE_UNLOCKED);
			if (levelUnlocked > lastLevel)
			{
				autotuneLevel = levelUnlocked;
				Singleton<GameValueManager>.instance.SetValue(GameValueManager.GameValueType.IS_AUTOTUNE_UNLOCKED, levelUnlocked);
			}
			break;
		default:
			break;
		}
	}

	void Start()
	{
		// At start a valid value from Game Values has to be given
		tpsHigh = Singleton<GameValueManager>.instance.GetValue(GameValueManager.GameValueType.TPS_HIGH);
		tpsHighToLow = Singleton<GameValueManager>.instance.GetValue(GameValueManager.GameValueType.TPS_HIGH_TO_LOW);

		// If the saved level is not above the current one, the setter does nothing, so the timers
		// are started here as well.
		autotuneLevel = (int)Singleton<GameValueManager>.instance.GetValue(GameValueManager.GameValueType.IS_AUTOTUNE_UNLOCKED);
		UpdateAutotuneLevel();
		_isAutotuneDisabled = Singleton<GameValueManager>.instance.GetValue(GameValueManager.GameValueType.IS_AUTOTUNE_DISABLED) > 0;

		// Fall through this UI blocker and send the click to the scene
		UICamera.fallThrough = gameObject;

		Singleton<BonusManager>.instance.OnBonusTypeReceived += OnBonusReceived;
		Singleton<BonusManager>.instance.OnBonusActivate += OnBonusActivate;
		// A passive change rebuilds the multiplier from scratch, and the call just after this sets
		// it once before any change arrives.
		Singleton<BonusManager>.instance.OnPassivesChanged += (type) =>
		{
			updatePassiveTapMultiplier();
		};

		updatePassiveTapMultiplier();
	}

	float tpsForAutotuneLevel(int level)
	{
		// Levels of 0 and below read the level 1 rate, so the repeating tap timer still has a rate
		// while autotune is locked. The name built here must exist in the game value enum, or
		// Enum.Parse throws.
		if (level <= 0)
		{
			level = 1;
		}

		GameValueManager.GameValueType type = (GameValueManager.GameValueType)Enum.Parse(typeof(GameValueManager.GameValueType), ("TPS_AUTOTUNE_" + level));
		return Singleton<GameValueManager>.instance.GetValue(type);
	}

	void UpdateAutotuneLevel()
	{
		tpsAutotune = tpsForAutotuneLevel(autotuneLevel);

		updateInvokes();
	}

	void updateInvokes()
	{
		// Update invoke values
		CancelInvoke();

		// CancelInvoke stops every repeating call on this component, so both are restarted:
		// CalculateTPS every 0.2 seconds, and HoldHelper at the autotune rate, for example every
		// 0.2 seconds at 5 taps per second.
		InvokeRepeating("CalculateTPS", 0.01f, 0.2f);
		InvokeRepeating("HoldHelper", 0.01f, 1/tpsAutotune);
	}

	void updatePassiveTapMultiplier()
	{
		passiveTapValueMultiplier = 1;

		passiveTapValueMultiplier += Singleton<BonusManager>.instance.GetPassiveValue(BonusManager.BonusType.BONUS_TAP_PASSIVE);
		passiveTapValueMultiplier += Singleton<BonusManager>.instance.GetPassiveValue(BonusManager.BonusType.BONUS_ALL_PASSIVE);

		// Starts at 1, adds both passive bonuses, then clamps to at least 1 and rounds to two
		// places: passives of 0.25 and 0.1 give 1.35.
		passiveTapValueMultiplier = Macro.RoundToDecimalPlaces(Macro.Clamp(passiveTapValueMultiplier, 1, double.MaxValue), 2);
	}

	void updateTapMultiplier()
	{
		double v1 = Macro.RoundToDecimalPlaces(tvIncreaseMultiplier, 2);
		double v2 = Macro.RoundToDecimalPlaces(tvReductionMultiplier, 2);

		// A zero or negative increase counts as 1, so the reduction alone applies. An increase of
		// 0 with a reduction of 1.5 gives 1.5, and an increase of 2 with a reduction of 1 gives 2.
		// The product is clamped to no less than 0 before rounding.
		tapValueMultiplier = Macro.RoundToDecimalPlaces(Macro.Clamp((v1 <= 0 ? 1 : v1) * v2, 0, double.MaxValue), 2);
	}

	Queue tpsHistory = new Queue();

	// Smoothning value
	float cpsCount = 5;

	float highestTps = 30;

	void CalculateTPS()
	{
		// The rate since the previous call: taps gained divided by the level time that has passed.
		float t = (Time.timeSinceLevelLoad - previousTime);
		float taps = (this.taps - previousTaps) / t;

		previousTime = Time.timeSinceLevelLoad;
		previousTaps = this.taps;

		tpsHistory.Enqueue(taps);

		object[] a = tpsHistory.ToArray();

		float sum = 0;

		foreach(float f in a)
		{
			sum += f;
		}

		// The average is rounded to whole taps per second and never drops below 0.
		tps = Mathf.Round(Mathf.Clamp(sum / (float)a.Length, 0, float.MaxValue));

		// The new sample is averaged before trimming, so up to six samples count; the queue is
		// then cut back to five.
		if (tpsHistory.Count > cpsCount)
		{
			tpsHistory.Dequeue();
		}
	}

	// MARK: Touch and hold helpers

	// Touch and hold
	float holdCounter;
	bool _isHolding;
	public bool isHolding
	{
		get
		{
			return _isHolding && isEnabled;
		}
	}

	void HoldHelper()
	{
		// Runs at the autotune rate, and a held press produces a tap only while autotune is
		// available and not disabled.
		if (isAutotuneAvailable && isHolding && !isAutotuneDisabled)
		{
			Tap();
		}
	}

	void OnClick()
	{
		Tap();
	}

	void OnPress(bool isPressed)
	{
		_isHolding = isPressed;
	}

	float taps;

	float previousTime;
	float previousTaps;

	void Update()
	{
		// Hysteresis between two thresholds, 7 and 4 until Start loads them: at 5 taps per second
		// the level stays Hi if it was Hi, and otherwise becomes Lo.
		if (tps > tpsHigh)
		{
			tapLevel = TapLevel.Hi;
		}
		else if ((tapLevel == TapLevel.Hi) && tps > tpsHighToLow)
		{
			tapLevel = TapLevel.Hi;
		}
		else if (tps > 0)
		{
			tapLevel = TapLevel.Lo;
		}
		else
		{
			tapLevel = TapLevel.None;
		}
	}

	// Taps closer together than 1 / (highestTps * 2) seconds are ignored
	float lastTapTime;

	void Tap()
	{
		if (isEnabled)
		{
			float t = Time.timeSinceLevelLoad;

			// The minimum gap is 1/(30*2), about 0.017 seconds. lastTapTime is set even when a tap
			// is rejected, so a burst of taps that are too close keeps pushing the window back.
			if (lastTapTime <= 0 || t - lastTapTime >= (1 / (highestTps * 2)))
			{
				// This count feeds CalculateTPS, and OnTap runs before the cash gain.
				taps++;

				if (OnTap != null)
				{
					OnTap();
				}

				Singleton<CurrencyManager>.instance.GainCurrency(CurrencyManager.CurrencyType.CASH, tapValue, Singleton<GameAnimationController>.instance.DisplayTapCoinAnimation(tapValue));
			}

			lastTapTime = t;
		}
	}
}
