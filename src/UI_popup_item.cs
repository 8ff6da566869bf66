using UnityEngine;

/// <summary>
/// Pop-up that shows one item. SetItem stores the item and then fills the texts through UpdateItem,
/// as a language change does again.
/// </summary>
public class UI_popup_item<T> : MISARENPopUp where T : Item {

	private T _item;
	public T item {
		get {
			return _item;
		}
	}

	public override void OnPreload() {
		base.OnPreload();

		// Re-applies all texts after a language change, but only once an item has been set.
		Localization.onLocalize += OnLanguageChanged;
	}

	void OnLanguageChanged() {
		if (item != null) {
			UpdateItem();
		}
	}

	void OnDestroy() {
		Localization.onLocalize -= OnLanguageChanged;
	}

	public virtual void SetItem(T item) {
		_item = item;
		// Without an item there is nothing to show, so the texts keep what they had.
		if (item != null) {
			UpdateItem();
		}
	}

	protected virtual void UpdateItem() {
	}

}
