/*
 * Shows one player item in the selection list: icon tinted black with a question mark while
 * locked, plus a gleaming new marker, refreshed when that item unlocks.
 */
using UnityEngine;

public class UI_upgrade_selection_item : UI_scrollview_item<PlayerItem> {

    #region Overrides

    public override void OnPreload() {
		base.OnPreload();
        newSign = SingletonPersistant<PYAnimationFramework>.instance.AddGleam(GetSprite("cmp_new")).gameObject;
        newSign.GetComponent<UIPanel>().depth++;
    }

    /// <summary>
    /// Unsubscribes the previous item first so a reused view reacts to one item's unlock only;
    /// OnDestroy drops the last subscription.
    /// </summary>
    public override void SetItem(PlayerItem item) {
        if (this.item != null) {
            this.item.OnUnlock -= OnUnlock;
        }
        base.SetItem(item);
        item.OnUnlock += OnUnlock;
    }

    void OnUnlock(Item theItem) {
        if (item.itemName == theItem.itemName) {
            UpdateItem();
        }
    }

    void OnDestroy() {
        if (item != null) {
            item.OnUnlock -= OnUnlock;
        }
    }

    protected override void UpdateItem() {
        UISprite icon = GetSprite("ref_icon");
        icon.color = item.isUnlocked ? Color.white : Color.black;
        GetObject("cmp_question_mark").SetActive(!item.isUnlocked);
        newSign.SetActive(item.isNew);
    }

    #endregion

    GameObject newSign;

}
