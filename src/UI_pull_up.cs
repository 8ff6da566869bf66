using UnityEngine;
using System.Collections;

/// <summary>
/// Bottom tab bar. Each tab opens its page alone, closing whatever the pull-up and overlay layers
/// held; pressing the tab of the page that is open closes it, as does the pull-down button.
/// </summary>
public class UI_pull_up : PYUIObjectExtended {

	#region Buttons

	public void tab_upgrade()
	{
		ShowTab(typeof(UI_upgrade).ToString());
	}

	public void tab_merchandise()
	{
		ShowTab(typeof(UI_merchandise).ToString());
	}

	public void tab_shop()
	{
		ShowTab(typeof(ShopOverlay).ToString());
	}

	public void tab_retire()
	{
		ShowTab(typeof(UI_retire).ToString());
	}

	public void btn_pull_down()
	{
		Singleton<PYUIController>.instance.HideAll(Constants.UI_LAYER_PULLUP);
	}

	/// <summary>
	/// Opens the shop that sells gems.
	/// </summary>
	public void tab_shop_gem_purchase()
	{
		Singleton<PYUIController>.instance.Show<ShopPopUp>();
	}

	#endregion

	void ShowTab(string key)
	{
		PYUIController controller = Singleton<PYUIController>.instance;
		GameObject page = controller.Get(key).gameObject;

		bool isOpen = false;
		foreach (string layerName in new string[] { Constants.UI_LAYER_PULLUP, Constants.UI_LAYER_OVERLAY })
		{
			if (controller.GetCurrent(layerName) == page && controller.GetLayer(layerName).isEnabled)
			{
				isOpen = true;
			}
			controller.Clear(layerName);
		}

		if (!isOpen)
		{
			controller.Show(page);
		}
	}
}
