/*
 * Slider entry for a PlayerItem: after the base update it shows a question mark while the item is
 * locked and the new icon while the item is new. From Awake until OnDestroy it also listens for
 * any item's new flag being cleared, and updates its new icon when that item's name matches its
 * own.
 */
using UnityEngine;

public class UpgradeSelector : MISARENSelector<PlayerItem>
{
    public UISprite star;
    public UISprite questionMark;
    public NewIcon newIcon;

    protected override void OnUpdateItem ()
    {
        base.OnUpdateItem ();

        if(item != null)
        {
            questionMark.gameObject.SetActive(!item.isUnlocked);
            newIcon.gameObject.SetActive(item.isNew);
        }
    }

    protected override void Awake()
    {
        base.Awake();

        Singleton<PlayerItemManager>.instance.OnClearNew += OnClearNew;
    }

    private void OnDestroy()
    {
        Singleton<PlayerItemManager>.instance.OnClearNew -= OnClearNew;
    }

    private void OnClearNew(PlayerItem item)
    {
        if(this.item != null && item.itemName == this.item.itemName)
        {
            newIcon.gameObject.SetActive(item.isNew);
        }
    }
}
