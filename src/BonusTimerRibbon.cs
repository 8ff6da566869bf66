/*
 * Keeps a row of bonus icons inside a UIGrid, one icon per active bonus. Icons are keyed in
 * iconDictionary by the bonus item name, or by the icon name for the public AddIcon. BonusManager
 * activate and deactivate events pass each bonus through GetBonusIcon, which either reuses a
 * cached icon or clones the hidden template. AddIcon and RemoveIcon then update iconList and start
 * a coroutine that slides the whole ribbon by iconList.Count cells. Start must run before any
 * event arrives, because it subscribes to the events and fetches the two bonuses that the boost
 * bar switches on and off.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class BonusTimerRibbon : PYUIObjectExtended
{
	public BonusTimerIcon		template;
	public UIGrid				grid;

	private Dictionary<string, BonusTimerIcon> 	iconDictionary 	= new Dictionary<string, BonusTimerIcon>();
	private List<BonusTimerIcon>				iconList 		= new List<BonusTimerIcon>();
	/// <summary>
	/// Start copies this value into grid.cellWidth, so the grid spacing and the ribbon slide
	/// distance always use the same number.
	/// </summary>
	private float cellWidth = 170f;
	/// <summary>
	/// Extra shift added only when at least one icon is listed, so an empty ribbon sits exactly at
	/// defaultPositionX.
	/// </summary>
	private float offset = 65f;
	/// <summary>
	/// The ribbon's x target is defaultPositionX - cellWidth * count - (count &gt; 0 ? offset : 0).
	/// With 2 icons that is defaultPositionX - 340 - 65, i.e. defaultPositionX - 405.
	/// </summary>
	private float defaultPositionX;
	private Bonus boostBonusTap;
	private Bonus boostBonusMerch;

	//--------------------
	// Main Function
	//--------------------
	private void Start()
	{
		grid.cellWidth = cellWidth;

		template.gameObject.SetActive(false);
		defaultPositionX = transform.localPosition.x;
		// OnDestroy unsubscribes these same three handlers, so they stay paired.
		Singleton<BonusManager>.instance.OnBonusActivate 	+= OnBonusActivate;
		Singleton<BonusManager>.instance.OnBonusDeactivate 	+= OnBonusDeactivate;
		Singleton<GameController>.instance.statusBar.boostBar.OnBoostStatusChanged += OnBoostStatusChanged;

		boostBonusTap = Singleton<BonusManager>.instance.GetBonus(BonusManager.BonusType.BONUS_TAP);
		boostBonusMerch = Singleton<BonusManager>.instance.GetBonus(BonusManager.BonusType.BONUS_MERCH_SALE_PRICE);
	}

	private void OnDestroy()
	{
		Singleton<BonusManager>.instance.OnBonusActivate 	-= OnBonusActivate;
		Singleton<BonusManager>.instance.OnBonusDeactivate 	-= OnBonusDeactivate;
		Singleton<GameController>.instance.statusBar.boostBar.OnBoostStatusChanged -= OnBoostStatusChanged;
	}

	private void OnBoostStatusChanged(bool isBoost)
	{
		if (isBoost)
		{
			// The multiplier is 1.10 plus the passive value from BonusManager. For example, a
			// passive value of 0.05 gives 1.15.
			boostBonusTap.Activate(1.10f + Singleton<BonusManager>.instance.GetPassiveValue(BonusManager.BonusType.BONUS_TAP_ROCKING_PASSIVE));
			boostBonusMerch.Activate(1.10f + Singleton<BonusManager>.instance.GetPassiveValue(BonusManager.BonusType.BONUS_MERCH_SALE_PRICE_ROCKING_PASSIVE));
		}
		else
		{
			boostBonusTap.Deactivate();
			boostBonusMerch.Deactivate();
		}
	}

	//----------------
	// Animations
	//----------------
	private void OnBonusActivate(Bonus bonus, float multiplier)
	{
		// GetBonusIcon returns null for bonus types it has no sprite for, so those bonuses leave
		// the ribbon unchanged.
		BonusTimerIcon icon = GetBonusIcon(bonus, multiplier);
		if (icon != null)
		{
			iconDictionary.Add(bonus.itemName, icon);
			AddIcon(icon);
		}
	}
	private void OnBonusDeactivate(Bonus bonus, float multiplier)
	{
		BonusTimerIcon icon = GetBonusIcon(bonus, multiplier);
		if (icon != null)
		{
			iconDictionary.Remove(bonus.itemName);
			RemoveIcon(icon);
		}
	}
	private IEnumerator AnimateAddBonus(BonusTimerIcon icon)
	{
		float dt = 0.3f;

		// The x of 800 is set before Reposition, which lays the icon out inside the grid.
		icon.transform.localPosition = new Vector3(800, icon.transform.localPosition.y, icon.transform.localPosition.z);

		icon.gameObject.SetActive(true);
		icon.transform.SetAsLastSibling();
		grid.Reposition();
		// AddIcon adds the icon to iconList before starting this coroutine, so the count already
		// includes it. The first icon slides the ribbon by 170 + 65.
		TweenPosition.Begin(gameObject, dt, new Vector3(defaultPositionX - cellWidth * iconList.Count - (iconList.Count > 0 ? offset : 0), transform.localPosition.y, transform.localPosition.z)).method = UITweener.Method.EaseInOut;
		// The icon is shown only after the ribbon has finished sliding.
		yield return new WaitForSeconds(dt);

		icon.Show();
		yield return null;
	}
	private IEnumerator AnimateRemoveBonus(BonusTimerIcon icon)
	{
		float dt = 0.3f;

		// Shrink out of place
		icon.Hide();
		// The icon is destroyed only after its hide animation has had dt to play.
		yield return new WaitForSeconds(dt);

		icon.gameObject.SetActive(false);
		Destroy(icon.gameObject);
		grid.Reposition();
		// RemoveIcon has already dropped the icon from iconList, so removing the last icon gives a
		// count of 0 and the ribbon returns to defaultPositionX.
		TweenPosition.Begin(gameObject, dt, new Vector3(defaultPositionX - cellWidth * iconList.Count - (iconList.Count > 0 ? offset : 0), transform.localPosition.y, transform.localPosition.z)).method = UITweener.Method.EaseInOut;
		yield return new WaitForSeconds(dt);

		yield return null;
	}
	private void AddIcon(BonusTimerIcon icon)  // BECAUSE WE CACHE AND REUSE RIBBON OBJECTS, WE MAY ADD SOME ALREADY ADDED ICONS
	{
		// The list check makes a repeated add of the same instance skip both the list entry and
		// the slide animation.
		if (!iconList.Contains(icon))
		{
			iconList.Add(icon);
			StartCoroutine(AnimateAddBonus(icon));
		}
	}
	private void RemoveIcon(BonusTimerIcon icon)
	{
		// Icons not in the list are ignored, so no hide animation starts for them.
		if (iconList.Contains(icon))
		{
			iconList.Remove(icon);
			StartCoroutine(AnimateRemoveBonus(icon));
		}
	}

	/// <summary>
	/// Returns the cached icon for iconName when there is one. Otherwise it builds a fresh clone
	/// parented to the grid, but does not register it in iconDictionary or iconList; the caller
	/// does that.
	/// </summary>
	private BonusTimerIcon GetBonusIconWithName(string iconName, string text = null, Color color = default(Color))
	{
		BonusTimerIcon icon;
		iconDictionary.TryGetValue(iconName, out icon);
		if (icon == null)
		{
			// Instantiate copies the template's active state, so the template is enabled only for
			// the copy and then hidden again.
			template.gameObject.SetActive(true);
			icon = Instantiate(template);
			icon.sprite.spriteName = iconName;
			// A new clone starts at one hundredth of its size.
			icon.transform.localScale = Vector3.one * 0.01f;
			template.gameObject.SetActive(false);
			// With worldPositionStays false, the scale set above is kept as a local value under
			// the grid.
			icon.transform.SetParent(grid.transform, false);
			// A null or empty text gives an empty label.
			icon.labelMultiplier.GetComponent<PYLabel>().SetText(!string.IsNullOrEmpty(text) ? text : string.Empty);
			TweenColor.Begin(icon.labelMultiplier.gameObject, 0.3f, Constants.UI_COLOR_GREEN);
		}
		return icon;
	}
	/// <summary>
	/// A cached icon is returned as it is, so a bonus already on the ribbon keeps its existing
	/// label.
	/// </summary>
	private BonusTimerIcon GetBonusIcon(Bonus bonus, float m)
	{
		BonusTimerIcon icon = null;
		iconDictionary.TryGetValue(bonus.itemName, out icon);
		if (icon == null)
		{
			string name = string.Empty;
			// The label value is the event multiplier times the bonus's own value.
			float multiplier = m * bonus.value;
			switch (bonus.type)
			{
				case BonusManager.BonusType.BONUS_MERCH_SALE_PRICE: 
					name = "bonus_merch_price";
					break;
				case BonusManager.BonusType.BONUS_MERCH_SALE_RATE:
				case BonusManager.BonusType.BONUS_MERCH_SALE_RATE_REDUCTION:
					name = "bonus_merch_rate";
					break;
				case BonusManager.BonusType.BONUS_TAP:
				case BonusManager.BonusType.BONUS_TAP_REDUCTION:
					name = "bonus_tap";
					break;
				case BonusManager.BonusType.BONUS_AUTOTUNE:
					// Autotune gets an icon only when it has a positive duration. A zero or
					// negative duration returns null, so nothing is shown.
					if (bonus.duration > 0)
					{
						icon = GetBonusIconWithName("bonus_auto_tap", "Autotune", Color.clear);
						icon.AddBonus(bonus);
						return icon;
					}
					else
					{
						return null;
					}
				default: 
					return null;
			}

			icon = GetBonusIconWithName(name);
			icon.AddBonus(bonus);
			// Below 1 the label shows 1 + multiplier in the negative colour. For example, a value
			// of -0.2 with m = 1 reads "x0.8". A multiplier of 1.1 reads "x1.1" in the positive
			// colour.
			if (multiplier < 1) // NEGATIVE SIGN
			{
				icon.labelMultiplier.GetComponent<PYLabel>().SetText("x" + Macro.RoundToDecimalPlaces(1 + multiplier,2));
				TweenColor.Begin(icon.labelMultiplier.gameObject, 0.3f, Constants.UI_COLOR_RIBBON_NEG);
			}
			else
			{
				icon.labelMultiplier.GetComponent<PYLabel>().SetText("x" + Macro.RoundToDecimalPlaces(multiplier,2));
				TweenColor.Begin(icon.labelMultiplier.gameObject, 0.3f, Constants.UI_COLOR_RIBBON_POS);
			}
		}
		return icon;
	}
	/// <summary>
	/// Shows an icon that is not tied to a Bonus, keyed by iconName. Text and color override the
	/// label after the icon is added.
	/// </summary>
	public void AddIcon(string iconName, string text = null, Color color = default(Color))
	{
		BonusTimerIcon icon = GetBonusIconWithName(iconName, text, color);
		if (icon != null)
		{
			iconDictionary.Add(iconName, icon);
			AddIcon(icon);
			if (!string.IsNullOrEmpty(text)) icon.labelMultiplier.GetComponent<PYLabel>().SetText(text);
			// default(Color) is all zeros, so passing a fully transparent black counts as no
			// colour. A tween length of 0 applies the colour at once.
			if (color != default(Color)) TweenColor.Begin(icon.labelMultiplier.gameObject, 0, color);
		}
	}
	/// <summary>
	/// Unknown names are ignored.
	/// </summary>
	public void RemoveIcon(string iconName)
	{
		BonusTimerIcon icon;
		iconDictionary.TryGetValue(iconName, out icon);
		if (icon != null)
		{
			iconDictionary.Remove(iconName);
			RemoveIcon(icon);
		}
	}
}
