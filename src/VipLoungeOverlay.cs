using UnityEngine;

/// <summary>
/// The VIP lounge: VIP passes won in the minigame are exchanged for a random lounge item. An item
/// already owned gives a duplicate reward instead.
/// </summary>
public class VipLoungeOverlay : MISARENOverlay
{
	public UILabel labelVIPPass;
	public UILabel labelCost;
	public UILabel labelDescription;

	public GameObject spriteVIPPass;

	float cost;

	public override void OnPreload() {
		base.OnPreload();

		Singleton<CurrencyManager>.instance.OnCurrencyChanged += OnCurrencyChanged;
	}

	void OnDestroy() {
		Singleton<CurrencyManager>.instance.OnCurrencyChanged -= OnCurrencyChanged;
	}

	public override void OnShow() {
		Singleton<MenuNotificationManager>.instance.ClearNotifications(MenuNotificationManager.MenuNotificationType.VipLounge);
		base.OnShow();

		UpdateData();
		// Below the required career level the lounge says which level opens it.
		if (isLevelReached) {
			labelDescription.text = string.Empty;
		} else {
			labelDescription.GetComponent<PYLabel>().SetText(Macro.DescriptionString("VIP_LOUNGE_LEVEL", Singleton<GameValueManager>.instance.GetValue(GameValueManager.GameValueType.VIP_REQUIRED_LEVEL), 0, false), false);
		}
	}

	void OnCurrencyChanged(CurrencyManager.CurrencyType type, double difference) {
		if (type == CurrencyManager.CurrencyType.VIPPASS) {
			UpdatePasses();
			SingletonPersistant<PYAnimationFramework>.instance.Blink(labelVIPPass.gameObject, .2f, Vector3.one * 1.1f, new Color(30f/255f, 1f, 180f/255f), Color.white);
		}
	}

	void UpdatePasses() {
		labelVIPPass.text = Macro.PriceString(Singleton<CurrencyManager>.instance.GetCurrency(CurrencyManager.CurrencyType.VIPPASS), 0);
	}

	/// <summary>
	/// The exchange button needs the career level and enough passes; the currency check keeps
	/// following the balance.
	/// </summary>
	void UpdateData() {
		UpdatePasses();

		cost = Singleton<GameValueManager>.instance.GetValue(GameValueManager.GameValueType.VIP_EXCHANGE_AMOUNT);
		PYButton button = GetButton("Exchange");
		button.SetButtonEnabled(isLevelReached);
		button.SetButtonCurrency(CurrencyManager.CurrencyType.VIPPASS, cost, labelCost.GetComponent<PYLabel>(), 0);
	}

	bool isLevelReached {
		get {
			return Singleton<LessonManager>.instance.lessonLevel >= Singleton<GameValueManager>.instance.GetValue(GameValueManager.GameValueType.VIP_REQUIRED_LEVEL);
		}
	}

	public void Exchange() {
		if (!isLevelReached || !Singleton<CurrencyManager>.instance.SpendCurrency(CurrencyManager.CurrencyType.VIPPASS, cost)) {
			return;
		}

		PlayerItem item = Singleton<MGManager>.instance.GetRandomVipReward();
		if (item != null && !item.isUnlocked) {
			// The unlock pop-up unlocks the item and offers to equip it.
			Singleton<PYUIController>.instance.Show<UI_upgrade_unlock>().SetItem(item);
		} else {
			Bonus bonus = Singleton<MGManager>.instance.GetRandomVipDuplicateReward();
			if (bonus != null) {
				bonus.Activate(1, 1, false);
				labelDescription.GetComponent<PYLabel>().SetText(bonus.description);
			}
		}
	}
}
