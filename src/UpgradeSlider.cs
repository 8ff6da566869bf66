/*
 * Builds a horizontal picker for the upgrade items of one type and tracks which one is selected.
 * Load creates one selector per item inside the scroll view and subscribes to its recenter event,
 * which then fills the title, description and requirement labels and sets the select button for
 * the centered item. SetToPlayerItem marks the player's current item with a star and centers on
 * it, and SelectCurrentItem applies the centered item, raises OnSelect and bounces its selector.
 * Load may run before Start, and isReady keeps Start from loading again.
 */
using UnityEngine;
using System.Collections.Generic;
using Vexe.Runtime.Types;

[System.Serializable]
public class UpgradeSlider : MonoBehaviour {
	
	public delegate void delegateOnSelect(PlayerItem item);
	public delegateOnSelect OnSelect;

	public NPYScrollView scrollView;

	public UILabel LabelTitle;
	public UILabel LabelDescription;
	public UILabel LabelBonus;
	public UIButton buttonSelect;
	public UILabel LabelRequirement;

	public PlayerItemManager.PlayerItemType type;

	public List<UpgradeSelector> selectors = new List<UpgradeSelector>();
	private List<MenuNotificationButton> buttons = new List<MenuNotificationButton>();

	private UpgradeSelector currentSelector;
	public PlayerItem selectedItem;

	private bool isReady = false;

	public void Load() {

		var items = Singleton<PlayerItemManager>.instance.GetItemsForType(type);
		// With no items nothing is built and isReady stays false, so Start calls Load again.
		if(items.Count == 0) {
			return;
		}

		if(scrollView == null) { scrollView = gameObject.transform.FindChild("NPYScrollView").GetComponent<NPYScrollView>(); }
		scrollView.OnRecenter += OnRecenter;

		//icon
		for(int i=0; i<items.Count; i++) {

			var selector = (Macro.InstantiatePrefab("UI/Upgrades/UpgradeSelector").GetComponent<UpgradeSelector>());
			selector.icon.spriteName = string.Format("{0}_{1}", type.ToString().ToLower(), i+1);
			selector.icon.MakePixelPerfect();
			selector.item = items[i];
			Macro.SetIconSize(selector.icon, 2f);

			scrollView.AddItem(selector.gameObject);
			selectors.Add(selector);
		}

		//buttons
		foreach(var button in GetComponentsInChildren<MenuNotificationButton>()) {
			buttons.Add(button);
		}
		buttonSelect.normalSprite = "btn_blue_normal";

		LabelRequirement = Macro.InstantiatePrefab("UI/Upgrades/LabelRequirement", gameObject).GetComponent<UILabel>();

		isReady = true;
	}

	private void Start() {

		if(!isReady) { Load(); }

		var panel = gameObject.transform.FindChild("Panel").GetComponent<UIWidget>();
		panel.SetDimensions(1656, 1200);
		panel.transform.localPosition = new Vector3(0, -520, 0);

		scrollView.transform.localPosition += new Vector3(0, -93, 0);
		LabelTitle.transform.localPosition = new Vector3(0, -721, 0);
		LabelDescription.transform.localPosition = new Vector3(0, -780, 0);
		LabelBonus.gameObject.SetActive(false);
		buttonSelect.transform.localPosition = new Vector3(0, -991, 0);
		LabelRequirement.transform.localPosition = new Vector3(0, -900, 0);

		// The button is activated briefly because GetComponentInChildren without includeInactive
		// skips inactive objects, so the label would otherwise not be found.
		buttonSelect.gameObject.SetActive(true);
		buttonSelect.GetComponentInChildren<UILabel>().text = "SELECT";
		buttonSelect.gameObject.SetActive(false);

		//default
		SetToPlayerItem();
	}

	/// <summary>
	/// Unity calls OnEnable before Start, so on the first enable the selectors are empty unless
	/// Load already ran, and nothing is centered.
	/// </summary>
	void OnEnable() {
		scrollView.scrollView.ResetPosition();
		SetToPlayerItem();
	}

	private void OnRecenter(GameObject centeredObject) {

		currentSelector = centeredObject.GetComponentInChildren<UpgradeSelector>();
		// With no selector on the centered object, currentSelector becomes null and the labels
		// keep their last text.
		if(currentSelector == null) { return; }

		foreach(var item in selectors) {
			item.Hide();
		}
		currentSelector.Show();

		LabelTitle.text = currentSelector.item.title;
		LabelDescription.text = currentSelector.item.description;
		LabelBonus.text = currentSelector.item.bonus != null ? currentSelector.item.bonus.description : string.Empty;
		// Locked items show the localized requirement text with {v} replaced, so a requirement
		// value of 3 puts "3" there; unlocked items show nothing.
		LabelRequirement.text = currentSelector.item.isUnlocked ? string.Empty : 
			Singleton<LocalizationManager>.instance.GetLocalization("REQUIRE_UPGRADE").Replace("{v}", currentSelector.item.requirement.value.ToString());

		//buttons
		updateButtonSelect();

		//Calls
		Singleton<LocalizationManager>.instance.AddLocalization(LabelTitle, currentSelector.item.title);
		Singleton<LocalizationManager>.instance.AddLocalization(LabelDescription, currentSelector.item.description);
		Singleton<LocalizationManager>.instance.AddLocalization(LabelBonus, currentSelector.item.bonus != null ? currentSelector.item.bonus.description : string.Empty);
	}

	private void updateButtonSelect() {
		// Shown only for an unlocked item other than the selected one; when either side is null
		// the button is left as it is.
		if(currentSelector != null && selectedItem != null) {
			buttonSelect.gameObject.SetActive(currentSelector.item.isUnlocked && currentSelector.item.itemName != selectedItem.itemName);
		}
	}

	public void SetToPlayerItem() {

		var item = Singleton<PlayerManager>.instance.GetPlayerItem(type);
		UpgradeSelector selector = null;

		foreach(var selector2 in selectors) {
			if(selector2.item.itemName == item.itemName) {
				selector = selector2;
				break;
			}
		}

		// When no selector matches the player's item by name, neither the selection nor the
		// centering changes.
		if(selector != null) {
			updateSelection(selector);
			scrollView.CenterOn(selector.gameObject);
		}

		//default - when switching menu
		updateButtonSelect();
	}

	private void updateSelection(UpgradeSelector theSelector) {
		// selectedItem is set before the button update, so the button hides for the item just
		// chosen.
		selectedItem = theSelector.item;

		//buttons
		updateButtonSelect();

		//stars
		foreach(var selector in selectors) {
			selector.star.gameObject.SetActive(false);
		}
		theSelector.star.gameObject.SetActive(true);
	}

	public UpgradeSelector GetSelectorForItem(PlayerItem item) {

		foreach(var selector in selectors) {
			if(selector.item.itemName == item.itemName) {return selector;}
		}
		return null;
	}

	/// <summary>
	/// Requires a prior recenter, since currentSelector is only set in OnRecenter.
	/// </summary>
	public void SelectCurrentItem() {

		//Apply
		updateSelection(currentSelector);
		Macro.Print("Select Button Clicked: " + currentSelector.item.itemName);

		//notify
		if(OnSelect != null) { OnSelect(selectedItem); }

		//animate
		SingletonPersistant<PYAnimationFramework>.instance.Bounce(currentSelector.gameObject, 0.3f, Vector3.one * 1.3f, Vector3.one, 3);
	}
}
