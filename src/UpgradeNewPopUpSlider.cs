/*
 * Lists the player items that PlayerItemManager reports as available in a scroll view, one
 * selector each, and shows the centred item's title, description and bonus. A select method
 * reports the centred item and whether to equip it through OnSelect, then removes that entry from
 * the scroll view and from its own list. If the scroll view is not assigned, it is found by child
 * name, and the list is built once in Start.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

public class UpgradeNewPopUpSlider : MonoBehaviour 
{
    public delegate void delegateOnSelect(PlayerItem item, bool equip);
    public delegateOnSelect OnSelect;

    public NPYScrollView scrollView;
    public UILabel LabelTitle;
    public UILabel LabelDescription;
    public UILabel LabelBonus;

    public UpgradeNewPopUpSelector currentSelector;

    public PlayerItem selectedItem;

    private List<UpgradeNewPopUpSelector> selectors = new List<UpgradeNewPopUpSelector>();

    private void Start()
    {
        PlayerItem[] items = Singleton<PlayerItemManager>.instance.GetAvailableItems();

        // With no available items nothing is built, and onRecenter is never subscribed.
        if(items.Length == 0)
        {
            return;
        }

        if(scrollView == null)
        {
            scrollView = gameObject.transform.FindChild("NPYScrollView").GetComponent<NPYScrollView>();
        }

        scrollView.OnRecenter += onRecenter;
        
        for(int i = 0; i < items.Length; i++)
        {
            PlayerItem ip = items[i];
            int index = Singleton<PlayerItemManager>.instance.GetIndexForItem(ip);
            
            GameObject o = Macro.InstantiatePrefab("UI/Upgrades/UpgradeNewPopUpSelector");
            UpgradeNewPopUpSelector s = o.GetComponent<UpgradeNewPopUpSelector>();
            
            // The sprite name joins the lowercased type name with the item's one-based index, so a
            // type named Foo at index 2 gives foo_3.
            s.icon.spriteName = string.Format("{0}_{1}", ip.type.ToString().ToLower(), index + 1);
            s.icon.MakePixelPerfect();
            s.icon.SetIconSize(2);

            s.item = ip;

            scrollView.AddItem(o.gameObject);

            selectors.Add(s);
        }
    }

    private void OnEnable()
    {
        // The first enable comes before Start has looked the scroll view up and built the items,
        // so there is nothing to centre yet.
        if(scrollView != null)
        {
            scrollView.CenterOnFirstItem();
        }
    }

    private void onRecenter(GameObject centeredObject)
    {
        // Every selector is hidden first so that only the centred one ends up shown.
        foreach(UpgradeNewPopUpSelector s in selectors)
        {
            s.Hide();
        }

        currentSelector = centeredObject.GetComponentInChildren<UpgradeNewPopUpSelector>();
        currentSelector.Show();

        // The title shows the item's title (the table's VALUE column), not its name.
        LabelTitle.text = currentSelector.item.title;
        LabelDescription.text = currentSelector.item.description;
   
        // When an item has no bonus, the label is blanked so the previous item's bonus text does
        // not linger.
        if(currentSelector.item.bonus != null)
        {
            LabelBonus.text = currentSelector.item.bonus.description;
        }
        else
        {
            LabelBonus.text = string.Empty;
        }
    }

    public void SelectCurrentItemAndEquip()
    {
        SelectCurrentItemHelper(true);
    }

    public void SelectCurrentItem()
    {
        SelectCurrentItemHelper(false);
    }

    private void SelectCurrentItemHelper(bool equip)
    {
        Macro.Print("Unlocked: " + currentSelector.item.itemName);

        selectedItem = currentSelector.item;

        // OnSelect is raised before the entry is removed, so listeners run while the selector is
        // still in the scroll view.
        if(OnSelect != null)
        {
            OnSelect(selectedItem, equip);
        }

        // The entry leaves both the scroll view and selectors, so later recentres no longer hide
        // or show it.
        scrollView.RemoveItem(currentSelector.gameObject);
        selectors.Remove(currentSelector);
    }

}
