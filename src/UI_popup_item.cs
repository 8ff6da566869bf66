using UnityEngine;

/// <summary>
/// Pop-up that shows one item. SetItem stores the item and then fills the texts through UpdateItem.
/// </summary>
public class UI_popup_item<T> : MISARENPopUp where T : Item {

	private T _item;
	public T item {
		get {
			return _item;
		}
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
