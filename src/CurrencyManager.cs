using UnityEngine;
using System;
using System.Collections.Generic;
using System.Globalization;

/// <summary>
/// The player's balances (double). Every change raises OnCurrencyChanged with the signed difference
/// (spending is negative), and for cash and premium also the older gained/spent events.
/// </summary>
public class CurrencyManager : Manager<CurrencyManager> {

	public enum CurrencyType {
		CASH,
		PREMIUM,
		RESET,		// encore points
		VIPPASS,
		XMAS_1,		// the four Christmas currencies (BONUS_XMAS_1..4)
		XMAS_2,
		XMAS_3,
		XMAS_4
	}

	public delegate void delegateOnCurrencyChanged(CurrencyType type, double difference);
	public delegate void delegateOnCashGained(float amount);
	public delegate void delegateOnCashSpent(float amount);
	public delegate void delegateOnPremiumGained(float amount);
	public delegate void delegateOnPremiumSpent(float amount);

	public delegateOnCurrencyChanged OnCurrencyChanged;
	public delegateOnCashGained OnCashGained;
	public delegateOnCashSpent OnCashSpent;
	public delegateOnPremiumGained OnPremiumGained;
	public delegateOnPremiumSpent OnPremiumSpent;

	Dictionary<CurrencyType, double> balances = new Dictionary<CurrencyType, double>();

	public float cash {
		get {
			return (float)GetCurrency(CurrencyType.CASH);
		}
	}

	public float premium {
		get {
			return (float)GetCurrency(CurrencyType.PREMIUM);
		}
	}

	// income per second: what the merchandise sells
	public float cps {
		get {
			return (float)Singleton<MerchandiseManager>.instance.totalCPS;
		}
	}

	public double GetCurrency(CurrencyType type) {
		double amount;
		balances.TryGetValue(type, out amount);
		return amount;
	}

	// With an animation the amount is credited when the animation finishes (its onFinish), otherwise at once.
	public void GainCurrency(CurrencyType type, double amount, PYAnimation anim = null) {
		if(anim != null) {
			anim.onFinish += delegate() {
				ChangeCurrency(type, amount);
			};
		} else {
			ChangeCurrency(type, amount);
		}
	}

	public void GainCash(double amount, PYAnimation anim = null) {
		GainCurrency(CurrencyType.CASH, amount, anim);
	}

	// False, and nothing spent, when the balance is short: gems or cash short show their pop-up with
	// the amount asked. The balance drops at once, with or without an animation, so the same money
	// cannot be spent twice.
	public bool SpendCurrency(CurrencyType type, double amount, PYAnimation anim = null) {
		if(amount < 0) {
			return false;
		}
		if(GetCurrency(type) < amount) {
			if(type == CurrencyType.PREMIUM) {
				Singleton<PYUIController>.instance.Show<NoGemPopUp>().amount = amount;
			} else if(type == CurrencyType.CASH) {
				Singleton<PYUIController>.instance.Show<NoCashPopUp>().amount = amount;
			}
			return false;
		}
		ChangeCurrency(type, -amount);
		return true;
	}

	public bool SpendPremium(double amount) {
		return SpendCurrency(CurrencyType.PREMIUM, amount);
	}

	void ChangeCurrency(CurrencyType type, double amount) {
		if(amount == 0) {
			return;
		}
		double balance = GetCurrency(type);
		// a balance never goes below 0
		double difference = (balance + amount < 0) ? -balance : amount;
		balances[type] = balance + difference;

		if(difference == 0) {
			return;
		}
		if(OnCurrencyChanged != null) OnCurrencyChanged(type, difference);

		switch(type) {
		case CurrencyType.CASH:
			if(difference > 0) {
				if(OnCashGained != null) OnCashGained((float)difference);
			} else {
				if(OnCashSpent != null) OnCashSpent((float)-difference);
			}
			break;
		case CurrencyType.PREMIUM:
			if(difference > 0) {
				if(OnPremiumGained != null) OnPremiumGained((float)difference);
			} else {
				if(OnPremiumSpent != null) OnPremiumSpent((float)-difference);
			}
			break;
		default:
			break;
		}
	}

	// a price read from a table row (CURRENCY_TYPE, CURRENCY_VALUE); null when the row has none
	public CurrencyItem GetCurrencyItem(Dictionary<string, string> data) {
		string typeName;
		if(data == null || !data.TryGetValue(Constants.CSV_KEY_CURRENCY_TYPE, out typeName) || typeName.Trim() == string.Empty) {
			return null;
		}
		CurrencyItem item = new CurrencyItem();
		item.type = (CurrencyType)Enum.Parse(typeof(CurrencyType), typeName.Trim());
		item.value = Macro.TryGetDouble(data, Constants.CSV_KEY_CURRENCY_VALUE);
		return item;
	}

	// sprite name of the currency, e.g. currency_cash, currency_xmas_1
	public string GetCurrencyString(CurrencyType type) {
		return "currency_" + type.ToString().ToLower();
	}

	// the currency a bonus type pays; false when it pays none
	public bool GetCurrencyType(BonusManager.BonusType bonusType, out CurrencyType type) {
		switch(bonusType) {
		case BonusManager.BonusType.BONUS_TAP_CASH:
			type = CurrencyType.CASH;
			return true;
		case BonusManager.BonusType.BONUS_PREMIUM:
		case BonusManager.BonusType.BONUS_PREMIUM_NOANIM:
			type = CurrencyType.PREMIUM;
			return true;
		case BonusManager.BonusType.BONUS_VIP_PASS:
			type = CurrencyType.VIPPASS;
			return true;
		case BonusManager.BonusType.BONUS_XMAS_1:
			type = CurrencyType.XMAS_1;
			return true;
		case BonusManager.BonusType.BONUS_XMAS_2:
			type = CurrencyType.XMAS_2;
			return true;
		case BonusManager.BonusType.BONUS_XMAS_3:
			type = CurrencyType.XMAS_3;
			return true;
		case BonusManager.BonusType.BONUS_XMAS_4:
			type = CurrencyType.XMAS_4;
			return true;
		default:
			type = CurrencyType.CASH;
			return false;
		}
	}

	// the bonus type that pays a currency (the encore points have none)
	public BonusManager.BonusType GetBonusType(CurrencyType type) {
		switch(type) {
		case CurrencyType.CASH:		return BonusManager.BonusType.BONUS_TAP_CASH;
		case CurrencyType.PREMIUM:	return BonusManager.BonusType.BONUS_PREMIUM;
		case CurrencyType.VIPPASS:	return BonusManager.BonusType.BONUS_VIP_PASS;
		case CurrencyType.XMAS_1:	return BonusManager.BonusType.BONUS_XMAS_1;
		case CurrencyType.XMAS_2:	return BonusManager.BonusType.BONUS_XMAS_2;
		case CurrencyType.XMAS_3:	return BonusManager.BonusType.BONUS_XMAS_3;
		case CurrencyType.XMAS_4:	return BonusManager.BonusType.BONUS_XMAS_4;
		default:
			Debug.LogError("CurrencyManager: no bonus type pays " + type);
			return default(BonusManager.BonusType);
		}
	}

	// activated bonuses that pay a currency credit it, once per activation
	void OnBonusActivate(Bonus bonus, float multiplier) {
		double amount = bonus.value * multiplier;
		switch(bonus.type) {
		case BonusManager.BonusType.BONUS_TAP_CASH:
			// the value counts taps, as for cash tips
			GainCurrency(CurrencyType.CASH, amount * Singleton<TapController>.instance.baseTapValue);
			break;
		case BonusManager.BonusType.BONUS_PREMIUM:
			GainCurrency(CurrencyType.PREMIUM, amount, Singleton<GameAnimationController>.instance.DisplayPremiumAnimation(amount));
			break;
		default:
			CurrencyType type;
			if(GetCurrencyType(bonus.type, out type)) {
				GainCurrency(type, amount);
			}
			break;
		}
	}

	double InitialValue(CurrencyType type) {
		switch(type) {
		case CurrencyType.CASH:		return Singleton<GameValueManager>.instance.GetValue(GameValueManager.GameValueType.INIT_CASH);
		case CurrencyType.PREMIUM:	return Singleton<GameValueManager>.instance.GetValue(GameValueManager.GameValueType.INIT_PREMIUM);
		default:					return 0;
		}
	}

	public override void Load() {
		Singleton<BonusManager>.instance.OnBonusActivate += OnBonusActivate;
		base.Load();
	}

	//SAVED

	public override void Save() {
		if(!isRestored) {	// nothing to save over the profile yet
			return;
		}
		Dictionary<string, string> values = new Dictionary<string, string>();
		foreach(KeyValuePair<CurrencyType, double> pair in balances) {
			values[pair.Key.ToString()] = pair.Value.ToString("R", CultureInfo.InvariantCulture);
		}
		ESHelper.SaveManagerValues(Constants.JSON_KEY_CURRENCY_ARRAY, values);
		base.Save();
	}

	// a currency not saved (a fresh profile, or cash after an encore) starts at its initial value
	public override void Restore() {
		Dictionary<string, string> values = ESHelper.ReadManagerValues(Constants.JSON_KEY_CURRENCY_ARRAY);
		foreach(CurrencyType type in Macro.EnumArray<CurrencyType>()) {
			string value;
			double amount;
			if(values != null && values.TryGetValue(type.ToString(), out value) && double.TryParse(value, NumberStyles.Float, CultureInfo.InvariantCulture, out amount)) {
				balances[type] = amount;
			} else {
				balances[type] = InitialValue(type);
			}
		}
		base.Restore();
	}

	// the encore starts cash over; premium, encore points, VIP passes and the Christmas currencies are kept
	public override void Reset() {
		Dictionary<string, string> values = ESHelper.ReadManagerValues(Constants.JSON_KEY_CURRENCY_ARRAY);
		if(values == null) {
			return;
		}
		values.Remove(CurrencyType.CASH.ToString());
		ESHelper.SaveManagerValues(Constants.JSON_KEY_CURRENCY_ARRAY, values);
	}
}
