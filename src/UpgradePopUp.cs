/// <summary>
/// A pop-up for a player item. Assigning item unlocks the item if it is still locked and sets
/// isNewUnlock; assigning an item that is already unlocked clears the flag. It then loads the
/// item's icon and fills the title, description and bonus labels, and a missing bonus leaves the
/// bonus label empty. The pop-up refreshes when the language changes while an item is set, and
/// unloads the icon when hidden. Okay only closes the pop-up, while Equip closes it, equips the
/// item and hides all UI.
/// </summary>
public class UpgradePopUp : MISARENPopUp
{
  	public UILabel LabelTitle;
  	public UILabel LabelDescription;
  	public UILabel LabelBonus;
  	public UISprite icon;

	public UIButton buttonOkay;
	public UIButton buttonEquip;

	private PlayerItem _item;

	protected bool isNewUnlock = false;

	public PlayerItem item {
		get { return _item; }
		set { _item = value; UpdateItem(); }
	}

	public override void OnPreload() {
		base.OnPreload();

		Localization.onLocalize += OnLanguageChanged;
	}

	void OnLanguageChanged() {
		if (item != null) {
			UpdateItem();
		}
	}

	void OnDestroy() {
		Localization.onLocalize -= OnLanguageChanged;
	}

	protected virtual void UpdateItem()
	{
		if (item != null && !item.isUnlocked)
		{
			isNewUnlock = true;
			item.Unlock();
		}
		else
		{
			isNewUnlock = false;
		}

		Singleton<PlayerItemManager>.instance.LoadSprite(icon, item, 2f);
		
		LabelTitle.GetComponent<PYLabel>().SetText(item.title);
		LabelDescription.GetComponent<PYLabel>().SetText(item.description);
		
		if (item.bonus != null) {
			LabelBonus.GetComponent<PYLabel>().SetText(item.bonus.description);
		} else {
			LabelBonus.text = string.Empty;
		}
	}

	public override void OnHide() {
		base.OnHide();
		if (item != null) {
			Singleton<PlayerItemManager>.instance.UnloadSprite(icon, item);
		}
	}

	public virtual void Okay() {
		Back();
	}

	public virtual void Equip() {
		Back();
		Singleton<PlayerManager>.instance.EquipPlayerItem(item);
		Singleton<PYUIController>.instance.HideAll();
	}
}
