/*
 * Upgrades menu whose buttons call LessonManager.Upgrade and open the new-upgrade pop-up. From
 * Start until OnDestroy it listens for PlayerItemManager's item-available event and answers each
 * event by opening an Upgrade pop-up for that item.
 */
using UnityEngine;

public class UpgradeOverlay : MISARENOverlay 
{
    public UIButton buttonNewUpgrade;

    public void UpgradeLesson()
    {
        Singleton<LessonManager>.instance.Upgrade();
    }

    public void NewUpgrade()
    {
        Singleton<MenuNotificationManager>.instance.ShowPopUp(MenuNotificationManager.PopUpType.UpgradeNew);
    }

    public override void Start()
    {
        base.Start();

        Singleton<PlayerItemManager>.instance.OnPlayerItemAvailable += OnPlayerItemAvailable;
    }

    private void OnDestroy()
    {
        Singleton<PlayerItemManager>.instance.OnPlayerItemAvailable -= OnPlayerItemAvailable;
    }

    private void OnUnlockPointChanged(int points)
    {
        updateNewUpgradeButton();
    }

    private void OnPlayerItemAvailable(PlayerItem item)
    {
        UpgradePopUp p = Singleton<MenuNotificationManager>.instance.ShowPopUp(MenuNotificationManager.PopUpType.Upgrade).GetComponent<UpgradePopUp>();
        p.item = item;
    }

    private void OnPlayerItemUnlocked(PlayerItem item)
    {

    }

    private void updateNewUpgradeButton()
    {
        // The new-upgrade button is shown only when at least one item is available and at least
        // one unlock point remains.
        bool onShow = Singleton<PlayerItemManager>.instance.GetAvailableItems().Length > 0 && Singleton<PlayerItemManager>.instance.availableUnlockPoints > 0;

        buttonNewUpgrade.gameObject.SetActive(onShow);
    }
}
