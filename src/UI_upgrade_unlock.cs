/*
 * Popup announcing an upgrade: setting the item unlocks it if still locked and loads its icon, the
 * labels show fixed headings plus the item's title, description and bonus, and hiding unloads the
 * icon.
 */
using UnityEngine;

public class UI_upgrade_unlock : UI_popup_item<PlayerItem> {

    public override void SetItem(PlayerItem item) {
        base.SetItem(item);
        if (item != null && !item.isUnlocked) {
            item.Unlock();
        }
        if (item != null) {
            Singleton<PlayerItemManager>.instance.LoadSprite(GetSprite("ref_icon"), item, 1.16f);
        }
    }

    protected override void UpdateItem() {
        GetLabel("txt_upgrade_title_new").SetText("NEW_UPGRADE", true);
        GetLabel("txt_subtitle").SetText("NEW_UPGRADE_DESC", true);
        GetLabel("txt_upgrade_title").SetText(item.title, true);
        GetLabel("txt_upgrade_detail").SetText(item.description, true);

        // An item without a bonus shows an empty bonus line.
        GetLabel("txt_upgrade_bonus").SetText(item.bonus != null ? item.bonus.description : string.Empty, true);
    }

    public override void OnHide() {
        base.OnHide();
        if (item != null) {
            Singleton<PlayerItemManager>.instance.UnloadSprite(GetSprite("ref_icon"), item);
        }
    }

    #region Buttons

    public void btn_ok() {
        HideSelf();
    }
    /// <summary>
    /// Hides this popup, equips the item, then hides every UI through HideAll.
    /// </summary>
    public void btn_equip() {
        HideSelf();
        Singleton<PlayerManager>.instance.EquipPlayerItem(item);
        Singleton<PYUIController>.instance.HideAll(null);
    }

    #endregion

}
