/*
 * Draws one collectable in the scroller: the current item's icon, a numbered banner when the item
 * belongs to a set, and a new marker while the next item is unlocked but not collected.
 */
using UnityEngine;

public class CollectableSelector : MISARENSelector<Collectable> {
    public UISprite banner;

    protected override void OnUpdateItem() {
        Collectable current = item.GetCurrentItemInSet();
        Collectable next = item.GetNextItemInSet();

        icon.spriteName = current.icon;
        icon.MakePixelPerfect();
        Macro.SetIconSize(icon, 2f);

        banner.gameObject.SetActive(item.set != null);
        if (item.set != null) {
            // For example, setIndex 2 with a middle next item gives banner_2. setIndex 3 with a
            // last next item gives 4, which is clamped to banner_3.
            int bannerIndex = next.isFirstItemInSet || next.isLastItemInSet ? current.setIndex + 1 : current.setIndex;
            banner.spriteName = "banner_" + Mathf.Clamp(bannerIndex, 1, 3);
            banner.MakePixelPerfect();
            Macro.SetIconSize(banner, 2f);
            banner.color = icon.color;
        }

        // The icon moves up 30 units to make room for the banner.
        icon.transform.localPosition = banner.gameObject.activeSelf ? new Vector3(0f, 30f, 0f) : Vector3.zero;
        ShowNew(!next.isCollected && next.isUnlocked);
    }
}
