using UnityEngine;

/// <summary>
/// Merchandise page: the list of MerchandiseOverlayHorizontal. Each row's buttons call the row
/// itself (restock or buy, and upgrade, which opens the row's details), also for the rows added
/// when a purchase brings the next items into the list; each row is named after its item.
/// </summary>
public class UI_merchandise : MerchandiseOverlayHorizontal {

	public override void OnPreload()
	{
		// Bound before the base indexes the buttons, so they are not bound by name to this page.
		BindSelectors();
		base.OnPreload();

		Singleton<MerchandiseManager>.instance.OnMerchPurchased += delegate(Merchandise merch) {
			BindSelectors();
		};
	}

	void BindSelectors()
	{
		foreach (MerchandiseSelectorHorizontal selector in GetComponentsInChildren<MerchandiseSelectorHorizontal>(true))
		{
			selector.name = selector.merch.itemName;
			Bind(selector.buttonPurchase, selector, "Restock");
			Bind(selector.buttonRestock, selector, "Restock");
			Bind(selector.upgradeObj.GetComponent<UIButton>(), selector, "Upgrade");
		}
	}

	void Bind(UIButton button, MerchandiseSelectorHorizontal selector, string methodName)
	{
		if (button != null && button.onClick.Count == 0)
		{
			EventDelegate.Add(button.onClick, new EventDelegate(selector, methodName));
		}
	}
}
