/*
 * Drives a scrolling overlay of collectables and fills its detail panel for whichever selector is
 * centered. OnPreload creates one selector per standalone item and one for each set (via its first
 * item). Recentering hides every selector except the centered one, records it as currentSelector,
 * and refreshes the title, description, bonus text, requirement, progress bar and collect button.
 * OnCollect collects the next item in the set, bounces the bonus label and banner, then refreshes
 * both the selector and the panel.
 */
using UnityEngine;

public class CollectableOverlay : MISARENScrollingOverlay<Collectable> {
    public UILabel labelTitle;
    public UILabel labelDescription;
    public UILabel labelBonus;
    public UILabel labelReq;
    public UIButton buttonCollect;
    public CollectableSelector currentSelector;
    public UIProgressBar progressBar;
    public UILabel labelProgress;

    /// <summary>
    /// The label color captured after preload; it serves as the full-brightness color and as the
    /// base for the dimmed variant.
    /// </summary>
    private Color labelBonusColor;
    public override void OnPreload() {
        base.OnPreload();

        foreach (Collectable c in Singleton<CollectableManager>.instance.items.Values) {
			// Items inside a set other than the first are skipped, so a set takes one scroll slot
			// and the selector steps through its items.
			if(c.set == null || c.isFirstItemInSet){
	            CollectableSelector selector =
	                Macro.InstantiatePrefab("UIOther/CollectableSelector").GetComponent<CollectableSelector>();
	            AddSelector(selector, c);
            }
        }

        labelBonusColor = labelBonus.color;
    }
    protected override void OnAnimate() {
        // Items are sorted before the base animation runs, so selectors appear in sorted order.
        SortItems();
        base.OnAnimate();
    }

    protected override void OnRecenter(GameObject centeredObject) {

        foreach (MISARENSelector<Collectable> selector in selectors) {
            selector.Hide();
        }
        CollectableSelector c = centeredObject.GetComponentInChildren<CollectableSelector>();
        c.Show();
        currentSelector = c;
        UpdateCurrentItem();
    }

    private void UpdateCurrentItem() {
        if (currentSelector != null) {
            // The panel describes the current item but takes the collect and requirement state
            // from the next one. That next item is what the player is working toward or can claim
            // now.
            Collectable current = currentSelector.item.GetCurrentItemInSet();
            Collectable next = currentSelector.item.GetNextItemInSet();

            buttonCollect.gameObject.SetActive(next.isUnlocked && !next.isCollected);
            // The progress bar only appears when the collect button is hidden, so at most one of
            // the two is shown.
            progressBar.gameObject.SetActive(current.bonus != null && !buttonCollect.gameObject.activeSelf);

            if (current.set == null) {
                if (current.bonus != null) {
                    labelBonus.GetComponent<PYLabel>().SetText(current.bonus.description, true);
                } else {
                    labelBonus.GetComponent<PYLabel>().SetText(current.description, true);
                }
				// Standalone items that are locked or not yet collected show their text at half
				// RGB brightness. Alpha is reset to 1 by the three-argument Color constructor.
				labelBonus.color = 
					current.isUnlocked && current.isCollected 
					? 
					labelBonusColor
					:
				new Color(labelBonusColor.r * 0.5f, labelBonusColor.g * 0.5f, labelBonusColor.b * 0.5f)
					;
            } else {
                if (current.set.bonusValue > 0f) {
                    labelBonus.GetComponent<PYLabel>()
                        .SetText(
                            Macro.DescriptionString(
                                current.set.bonusDescription, current.set.bonusValue, 0f, false), true);
                } else {
                    labelBonus.text = string.Empty;
                }
				labelBonus.color = labelBonusColor;
            }
			// Reserves room for the button or bar by limiting the bonus text to one line. 0
			// removes NGUI's line limit when neither is visible.
			labelBonus.maxLineCount = buttonCollect.gameObject.activeSelf || progressBar.gameObject.activeSelf ? 1 : 0;

            labelTitle.GetComponent<PYLabel>().SetText(current.isUnlocked ? current.title : "???", true);
            labelDescription.GetComponent<PYLabel>().SetText(current.description, true);
            if (next.requirement != null) {
                // The NEXT prefix appears only for items in the middle of a set, not for the first
                // or last.
                string nextString = current.isFirstItemInSet || current.isLastItemInSet ? string.Empty : "NEXT: ";
                labelReq.GetComponent<PYLabel>().SetText("{0}{1}", new object[] { nextString, next.requirement.description }, true);
            } else {
                labelReq.GetComponent<PYLabel>().SetText(string.Empty, true);
            }
            if (next.requirement != null) UpdateProgress(next.requirement);

        }
    }

    private void UpdateProgress(Requirement req) {
        // Any requirement type whose enum name contains CASH is shown as a price.
        bool isCurrency = req.type.ToString().Contains("CASH");
        // Progress is clamped to the target, so 150 of 100 displays as 100/100 with a full bar.
        float value = Mathf.Min(req.progress, req.value);
        float total = req.value;
        progressBar.GetComponent<PYSlider>().SetValue(value / total);
        if (isCurrency) {
            labelProgress.text = Macro.PriceString(value, 1) + "/" + Macro.PriceString(total, 1);
        } else {
            labelProgress.text = value + "/" + total;
        }
        
    }

    public void OnCollect() {
        // The selector is updated before the panel, so the icon, banner and text all reflect the
        // newly collected item.
        currentSelector.item.GetNextItemInSet().CollectBonus();
        SingletonPersistant<PYAnimationFramework>.instance.Bounce
            (labelBonus.gameObject, 0.3f, Vector3.one * 1.3f, Vector3.one * 1.0f, 3);
        
        SingletonPersistant<PYAnimationFramework>.instance.Bounce
            (currentSelector.banner.gameObject, 0.3f, Vector3.one * 1.1f, Vector3.one * 1.0f, 3);
        
        currentSelector.UpdateItem();
        UpdateCurrentItem();
    }
}
