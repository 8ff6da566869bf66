/*
 * Overlay showing one type of player item in an UpgradeSlider. Preload subscribes to the slider's
 * selection and loads the slider, lays out a child named buttons as a grid if there is one, and
 * listens for items losing their new flag so that this menu's notification count drops. Hide
 * clears the new flag on every listed item and clears this menu's notifications. Show and Hide
 * both skip the base transition and only reset the position when the current overlay on the layer
 * is itself an UpgradeSelectionOverlay.
 */
using UnityEngine;

public class UpgradeSelectionOverlay : MISARENOverlay 
{
    public UpgradeSlider slider;
    public MenuNotificationManager.MenuNotificationType menuType;

    public override void Preload ()
    {
        slider.OnSelect += OnItemSelected;
        slider.Load();

        Transform t = gameObject.transform.FindChild("buttons");
        if(t != null)
        {
            UIGrid g = t.gameObject.AddComponent<UIGrid>();

            g.cellWidth = 172;

            g.transform.localPosition = new Vector3(-400, 510, 0);
        }

        Singleton<PlayerItemManager>.instance.OnClearNew += OnClearNew;

        base.Preload ();
    }

    private void OnDestroy()
    {
        Singleton<PlayerItemManager>.instance.OnClearNew -= OnClearNew;
    }

    private void OnClearNew(PlayerItem item)
    {
        // Only items of the slider's type count, so each selection overlay decrements only its own
        // menu type.
        if(item.type == slider.type)
        {
            Singleton<MenuNotificationManager>.instance.SubNotification(menuType);
        }
    }

    private void OnItemSelected(PlayerItem theItem)
    {
        PlayerItem i = slider.selectedItem;
        if(i != null)
        {
            PlayerItem ip = i;
            PlayerItem old = Singleton<PlayerManager>.instance.GetPlayerItem(ip.type);

            // Equips only when the choice differs from the item worn for that type and is
            // unlocked; choosing the worn item or a locked one does nothing.
            if(old.itemName != ip.itemName && ip.isUnlocked)
            {
                Singleton<PlayerManager>.instance.EquipPlayerItem(ip);
            }
        }
    }

    public override void Back ()
    {
        Singleton<PYUIController>.instance.Goto(Singleton<MenuNotificationManager>.instance.GetMenuPath(MenuNotificationManager.MenuNotificationType.Upgrades), Constants.UI_LAYER_OVERLAY);
    }

    public override void Hide ()
    {
        foreach(UpgradeSelector s in slider.selectors)
        {
            s.item.ClearNew();
        }

        Singleton<MenuNotificationManager>.instance.ClearNotifications(menuType);

        PYUILayer l = Singleton<PYUIController>.instance.GetLayer(Constants.UI_LAYER_OVERLAY);
        GameObject current = Singleton<PYUIController>.instance.GetCurrent(Constants.UI_LAYER_OVERLAY);
        MISARENOverlay o = current.GetComponent<MISARENOverlay>();

        // When the enabled layer's current overlay is an UpgradeSelectionOverlay, this one is
        // moved back to the origin instead of running the base hide.
        if(l.isEnabled && o.GetComponent<UpgradeSelectionOverlay>() != null)
        {
            transform.localPosition = Vector3.zero;
        }
        else
        {
            base.Hide();
        }
    }

    public override void Show ()
    {
        PYUILayer l = Singleton<PYUIController>.instance.GetLayer(Constants.UI_LAYER_OVERLAY);
        GameObject current = Singleton<PYUIController>.instance.GetCurrent(Constants.UI_LAYER_OVERLAY);
        MISARENOverlay o = current.GetComponent<MISARENOverlay>();

        if(l.isEnabled && o.GetComponent<UpgradeSelectionOverlay>() != null)
        {
            transform.localPosition = Vector3.zero;
        }
        else
        {
            base.Show();
        }
    }
}
