/*
 * Drives the upgrade selection screen: one tab per player item type, grouped as the item manager
 * groups them, each holding a PYScrollView of item views. OnPreload builds the tabs and fills each
 * scroll view with views cloned from a template and indexed by item name, hooking unlock, centring
 * and load events. The centred item decides whether the select button is enabled, the equipped
 * item carries a star marker, and leaving a tab or hiding the screen clears the new flags of that
 * tab's items.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class UI_upgrade_selection : UI_overlay_pull_up {

    /// <summary>
    /// Item in the active scroll view's centre, set by OnCenteredObjectChanged; btn_select equips
    /// it.
    /// </summary>
    PlayerItem centeredItem;
    UI_scrollview_menu tabSystem;
    /// <summary>
    /// One dictionary for all types, keyed by item name; a missing name makes the lookups below
    /// throw.
    /// </summary>
    Dictionary<string, UI_upgrade_selection_item> dictionary = new Dictionary<string, UI_upgrade_selection_item>();

    /// <summary>
    /// Equips the centred item, moves the star onto it and bounces its view to 1.3 scale and back.
    /// </summary>
    public void btn_select() {
        Singleton<PlayerManager>.instance.EquipPlayerItem(centeredItem);
        SetSelectedItem(centeredItem);
        SingletonPersistant<PYAnimationFramework>.instance.Bounce(dictionary[centeredItem.itemName].gameObject, .3f, Vector3.one * 1.3f, Vector3.one, 3);
    }
    public void btn_back() {
        Singleton<PYUIController>.instance.Goto<UI_upgrade>(Constants.UI_LAYER_PULLUP);
    }

	/// <summary>
	/// All groups' tabs are loaded first because the second loop looks each type's tab up by name
	/// and group.
	/// </summary>
	public override void OnPreload() {
		base.OnPreload();
        tabSystem = gameObject.AddComponent<UI_scrollview_menu>();
        tabSystem.OnSetTab += new UI_scrollview_menu.delegateOnSetTab(OnSetTab);
        // Preload
        foreach (PlayerItemTypeGroup group in Singleton<PlayerItemManager>.instance.TypeGroups) {
            var tabNames = new List<string>();
            foreach (PlayerItemManager.PlayerItemType type in group.types) {
                tabNames.Add(TabName(type));
            }
            tabSystem.LoadGroup(tabNames.ToArray(), group.name);
        }
        foreach (PlayerItemManager.PlayerItemType type in Macro.EnumArray<PlayerItemManager.PlayerItemType>()) {
            var tab = tabSystem.GetTab(TabName(type), GroupName(type));
            PYScrollView sv = tab.obj.GetComponent<PYScrollView>();
            foreach (PlayerItem item in Singleton<PlayerItemManager>.instance.GetItemsForType(type)) {
                GameObject selector = AddItem(item);
                sv.AddItem(selector);
                // Shows a hidden item's container once it unlocks.
                item.OnUnlock += delegate(Item theItem) {
                    sv.SetContainerDisplayed(selector, true);
                };
            }
            // Passes sv along so the scale tweens touch only that tab's items.
            sv.OnCenteredObjectChanged += delegate(GameObject obj) {
                OnCenteredObjectChanged(obj, sv);
            };
            sv.OnLoaded += delegate(PYScrollView theSv) {
                UpdateItemsDisplayed(sv);
            };
            var badge = tab.GetComponentInChildren<UI_menu_notification_badge>();
            if (badge != null) {
                badge.type = PlayerItemManager.GetMenuNotificationType(type);
            }
        }
    }
    /// <summary>
    /// An item is hidden only while it is both marked hidden and still locked; unlocking reveals
    /// it.
    /// </summary>
    void UpdateItemsDisplayed(PYScrollView sv) {
        foreach (var go in sv.items) {
            PlayerItem item = go.GetComponent<UI_upgrade_selection_item>().item;
            sv.SetContainerDisplayed(go, !item.isHidden || item.isUnlocked);
        }
    }

    /// <summary>
    /// Icons load at 0.8 scale on show and are unloaded on hide.
    /// </summary>
    public override void OnShow() {
        base.OnShow();
        foreach (var view in dictionary.Values) {
            if (view.item != null) {
                Singleton<PlayerItemManager>.instance.LoadSprite(view.GetSprite("ref_icon"), view.item, .8f);
            }
        }
    }
    public override void OnHide() {
        base.OnHide();
        foreach (var view in dictionary.Values) {
            if (view.item != null) {
                Singleton<PlayerItemManager>.instance.UnloadSprite(view.GetSprite("ref_icon"), view.item);
            }
        }
        // Going through the setter clears the new flags of the tab that was open.
        lastTab = null;
    }

    /// <summary>
    /// The group is set before the tab, and the equipped item of that type becomes the selection.
    /// </summary>
    public void SetType(PlayerItemManager.PlayerItemType type) {
        tabSystem.SetGroup(GroupName(type));
        tabSystem.SetTab(TabName(type), GroupName(type));
        PlayerItem item = Singleton<PlayerManager>.instance.GetPlayerItem(type);
        SetSelectedItem(item);
    }

    #region Private Methods

    UI_scrollview_tab _lastTab;
    /// <summary>
    /// Clears the outgoing tab's new flags before storing the new tab, so items count as seen once
    /// their tab is left.
    /// </summary>
    UI_scrollview_tab lastTab {
        get {
            return _lastTab;
        }
        set {
            ClearNewForTab(_lastTab);
            _lastTab = value;
        }
    }
    void ClearNewForTab(UI_scrollview_tab tab) {
        if (tab != null) {
            // Case-insensitive parse reverses TabName's lower-casing to recover the item type.
            PlayerItemManager.PlayerItemType type = (PlayerItemManager.PlayerItemType)System.Enum.Parse(typeof(PlayerItemManager.PlayerItemType), tab.name, true);
            foreach (var item in Singleton<PlayerItemManager>.instance.GetItemsForType(type)) {
                item.ClearNew();
            }
        }
    }

    // Swipes / Buttons
    void OnSetTab(UI_scrollview_tab tab) {
        PlayerItemManager.PlayerItemType type = (PlayerItemManager.PlayerItemType)System.Enum.Parse(typeof(PlayerItemManager.PlayerItemType), tab.name, true);
        PlayerItem item = Singleton<PlayerManager>.instance.GetPlayerItem(type);
        PYScrollView sv = tab.obj.GetComponent<PYScrollView>();
        sv.CenterOn(dictionary[item.itemName].gameObject);
        SetSelectedItem(item);
        StartCoroutine(SetTypeHelper(tab, item));
        lastTab = tab;
    }
    IEnumerator SetTypeHelper(UI_scrollview_tab tab, PlayerItem item) {
        PYScrollView sv = tab.obj.GetComponent<PYScrollView>();
        yield return new WaitForEndOfFrame();
        sv.ResetPosition();
        sv.CenterOn(dictionary[item.itemName].gameObject);
        UpdateCenteredItem(item);
    }
    /// <summary>
    /// Reparents the star into the item's view with zero offset and unit scale, then tells NGUI the
    /// parent changed so the widget is redrawn in its new panel.
    /// </summary>
    void SetSelectedItem(PlayerItem item) {
        GameObject star = GetObject("star");
        UI_upgrade_selection_item selectionItem = dictionary[item.itemName];
        star.transform.SetParent(selectionItem.transform);
        star.transform.localPosition = Vector3.zero;
        star.transform.localScale = Vector3.one;
        NGUITools.MarkParentAsChanged(star);
        UpdateCenteredItem(item);
    }

    string TabName(PlayerItemManager.PlayerItemType type) {
        return type.ToString().ToLower();
    }
    string GroupName(PlayerItemManager.PlayerItemType type) {
        return Singleton<PlayerItemManager>.instance.GroupForType(type).name;
    }

    /// <summary>
    /// The template is active only while cloning so the clone starts its lifecycle; a repeated name
    /// overwrites the earlier dictionary entry.
    /// </summary>
    GameObject AddItem(PlayerItem item) {
        GameObject template = GetObject("scrollview_item");
        template.SetActive(true); // Required for view to start lifecycle 
        UI_upgrade_selection_item view = (Instantiate(template) as GameObject).GetComponent<UI_upgrade_selection_item>();
        view.SetItem(item);
        template.SetActive(false);
        dictionary[item.itemName] = view;
        return view.gameObject;
    }

    void OnCenteredObjectChanged(GameObject obj, PYScrollView scrollview) {
        UI_upgrade_selection_item view = obj.GetComponent<UI_upgrade_selection_item>();
        centeredItem = view.item;
        UpdateCenteredItem(centeredItem);
        foreach (var item in scrollview.items) {
            // The later Begin on obj replaces the 0.7 target the loop gave it, leaving only the
            // centred item at full size.
            TweenScale.Begin(item, .2f, Vector3.one * .7f);
        }
        TweenScale.Begin(obj, .2f, Vector3.one);
    }
    /// <summary>
    /// Enabled only for an unlocked item that is not already the equipped one of its type.
    /// </summary>
    void UpdateCenteredItem(PlayerItem item) {
        GetButton("btn_select").SetButtonEnabled(
            item.isUnlocked && Singleton<PlayerManager>.instance.GetPlayerItem(item.type).itemName != item.itemName);
    }

    #endregion

}
