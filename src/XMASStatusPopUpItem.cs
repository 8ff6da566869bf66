using UnityEngine;

/// <summary>
/// One prize of the Christmas status pop-up: how much of the item's Christmas currency is
/// collected, and a collect button once there is enough.
/// </summary>
public class XMASStatusPopUpItem : MonoBehaviour {

	/// <summary>
	/// VALID: still collecting its currency. READY: enough currency to collect. COLLECTED: the item
	/// is unlocked.
	/// </summary>
	public enum XMASStatusPopUpItemState {
		VALID,
		READY,
		COLLECTED
	}

	public delegate void delegateOnReadyToCollectChanged();
	public delegateOnReadyToCollectChanged OnReadyToCollectChanged;

	public UISprite icon;
	public UILabel labelTitle;
	public UILabel labelProgress;
	public UIButton buttonCollect;

	public PlayerItem item;
	public XMASStatusPopUpItemState state;

	public bool isReadyToCollect {
		get {
			return state == XMASStatusPopUpItemState.READY;
		}
	}

	public void Load(PlayerItem item) {
		this.item = item;

		EventDelegate.Set(buttonCollect.onClick, Collect);
		Singleton<CurrencyManager>.instance.OnCurrencyChanged += OnCurrencyChanged;

		if (item != null) {
			Singleton<PlayerItemManager>.instance.LoadSprite(icon, item, 1f);
			labelTitle.text = !string.IsNullOrEmpty(item.title) && Localization.dictionary.ContainsKey(item.title) ? Localization.Get(item.title) : item.title;
		}
		UpdateState();
	}

	void OnDestroy() {
		Singleton<CurrencyManager>.instance.OnCurrencyChanged -= OnCurrencyChanged;
	}

	void OnCurrencyChanged(CurrencyManager.CurrencyType type, double difference) {
		if (item != null && item.currencyItem != null && type == item.currencyItem.type) {
			UpdateState();
		}
	}

	void UpdateState() {
		bool wasReady = isReadyToCollect;

		// An item without a price has nothing to collect.
		if (item == null || item.currencyItem == null || item.isUnlocked) {
			state = XMASStatusPopUpItemState.COLLECTED;
			labelProgress.text = string.Empty;
		} else {
			double amount = Singleton<CurrencyManager>.instance.GetCurrency(item.currencyItem.type);
			state = amount >= item.currencyItem.value ? XMASStatusPopUpItemState.READY : XMASStatusPopUpItemState.VALID;
			labelProgress.text = Macro.PriceString(System.Math.Min(amount, item.currencyItem.value), 0) + "/" + Macro.PriceString(item.currencyItem.value, 0);
		}
		buttonCollect.gameObject.SetActive(isReadyToCollect);

		if (wasReady != isReadyToCollect && OnReadyToCollectChanged != null) {
			OnReadyToCollectChanged();
		}
	}

	/// <summary>
	/// Pays the Christmas currency and shows the prize, which unlocks the item.
	/// </summary>
	public void Collect() {
		if (!isReadyToCollect || !Singleton<CurrencyManager>.instance.SpendCurrency(item.currencyItem.type, item.currencyItem.value)) {
			return;
		}
		Singleton<PYUIController>.instance.Show<XMASPrizePopUp>().item = item;
		UpdateState();
	}
}
