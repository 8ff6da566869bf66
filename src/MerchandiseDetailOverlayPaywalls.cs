/*
 * Shows a merchandise item's paywalls as a row of icons, plus the next paywall to unlock. A
 * progress bar eases toward the item's paywall progress, and a pop-out panel shows the bonus of a
 * tapped icon. OnPreload caches parts, measures how far the info tail sits from the panel edge,
 * and clones eight hidden icons from the current-paywall icon. LoadMerch then fills and shows as
 * many icons as the item has paywalls and hides the rest. Tapping an icon calls ShowInfo, which
 * slides the panel so its tail stays at least that margin inside each edge.
 */
using System.Collections.Generic;
using UnityEngine;

public class MerchandiseDetailOverlayPaywalls : PYUIObjectExtended {
	public UIGrid grid;
	public GameObject info;
	public GameObject infoPanel;
	public GameObject infoTail;
	public UILabel infoLabel;

	private MerchandiseDetailPaywallIcon currentIcon;
	private UIProgressBar progressBarPaywall;

	private List<MerchandiseDetailPaywallIcon> icons = new List<MerchandiseDetailPaywallIcon>();

	private float infoMinTailDistance = 0f;
	private Merchandise merch;
	private bool isInfoShown = false;

	public override void OnPreload () {
		base.OnPreload();

		currentIcon = GetObject("icon_pw").GetComponent<MerchandiseDetailPaywallIcon>();
		progressBarPaywall = GetObject("cmp_upgrade_bar").GetComponent<UIProgressBar>();

		// This margin comes from the design-time layout: |panelX - tailX - halfWidth|. For
		// example, a panel at 0 with width 400 and a tail at -150 gives |0 + 150 - 200| = 50.
		infoMinTailDistance = Mathf.Abs(infoPanel.transform.localPosition.x - infoTail.transform.localPosition.x - infoPanel.GetComponent<UIWidget>().localSize.x / 2f);

		// The clones are copies of currentIcon, so currentIcon must be cached before this loop.
		for (int i=0; i<8; i++) {
			MerchandiseDetailPaywallIcon icon = AddIconHelper(null);
			icon.gameObject.SetActive(false);
		}
	}

	public void LoadMerch(Merchandise merch) {
		if (didPreload == false) {
			Preload();
		}
		this.merch = merch;
		// Only the eight pooled icons are used, so paywalls after the eighth get no icon.
		for (int i = 0; i < icons.Count; i++) {

			MerchandiseDetailPaywallIcon icon = icons[i];
			if (i < merch.paywalls.Count) {
				icon.gameObject.SetActive(true);
				icon.SetItem (merch.paywalls [i]);
			} else {
				icon.gameObject.SetActive(false);
			}
		}

		UpdateIconColors();

		isInfoShown = false;
		info.gameObject.SetActive(false);
		// The current-paywall icon is hidden here, and SetCurrentIcon shows it again only when
		// there is a next paywall.
		currentIcon.gameObject.SetActive(false);
		grid.Reposition();

		SetCurrentIcon(merch.nextPaywall);
	}

	void Update() {
		if (merch != null) {
			// Each frame closes 10*deltaTime of the remaining gap; a 0.016 s frame closes 16% of
			// it.
			progressBarPaywall.value = Mathf.Lerp(progressBarPaywall.value, merch.currentPaywallProgress, 10f * Time.deltaTime);
		}
	}

	private void UpdateIconColors() {
		foreach (MerchandiseDetailPaywallIcon icon in icons) {
			if (icon.paywall != null) {
				// Locked paywalls are dimmed to 30% grey, and icons never given a paywall keep
				// their current color.
				icon.SetColor(icon.paywall.isUnlocked ? Color.white : new Color(0.3f,0.3f,0.3f));
			}
		}

		grid.Reposition();
	}

	public void SetCurrentIcon(MerchandisePaywall pw) {
		currentIcon.gameObject.SetActive(pw != null);
		if (pw != null) {
			currentIcon.SetItem (pw);
			// The label reads "LV" followed by the paywall level.
			GetLabel("txt_level_unlock").SetText("{0}{1}",new object[] {"LV",pw.level});
		} else {
			GetLabel("txt_level_unlock").SetText(string.Empty);
		}
	}

	private void DismissInfo() {
		ShowInfoHelper(false);
	}

	/// <summary>
	/// Each icon is parented to the grid at unit scale and at the origin, and placed last so the
	/// grid order matches the list order.
	/// </summary>
	private MerchandiseDetailPaywallIcon AddIconHelper(MerchandisePaywall pw) {
		MerchandiseDetailPaywallIcon icon = Instantiate(currentIcon.gameObject).GetComponent<MerchandiseDetailPaywallIcon>();
		icon.transform.SetParent(grid.transform, false);
		icon.transform.localScale = Vector3.one;
		icon.transform.localPosition = Vector3.zero;
		icon.SetItem(pw);
		icon.transform.SetAsLastSibling();
		icons.Add(icon);
		return icon;
	}

	public void ShowInfo(MerchandiseDetailPaywallIcon icon) {
		// Only paywalls with passive bonuses open the panel, and only the first bonus is
		// described.
		if (icon.paywall.passiveBonuses.Count > 0) {
			ShowInfoHelper(true);

			// The tail moves in world space to sit under the tapped icon, and then the panel is
			// clamped around it.
			infoTail.transform.position = new Vector3(icon.transform.position.x, infoTail.transform.position.y, infoTail.transform.position.z);

			//Set selected item info panel position
			float rightPadding = infoPanel.transform.localPosition.x + infoPanel.GetComponent<UIWidget>().localSize.x / 2f - infoTail.transform.localPosition.x;
			// If the tail is closer to the right edge than the margin, the panel shifts right by
			// the shortfall. For example, a margin of 50 with a right padding of 20 moves it 30.
			if (rightPadding < infoMinTailDistance) {
				infoPanel.transform.localPosition = infoPanel.transform.localPosition + new Vector3(infoMinTailDistance - rightPadding, 0f, 0f);
			}
			// This left check runs after any right shift, so when the panel is too narrow for both
			// margins, the left correction is the one that holds.
			float leftPadding = infoTail.transform.localPosition.x - (infoPanel.transform.localPosition.x - infoPanel.GetComponent<UIWidget>().localSize.x / 2f);
			if (leftPadding < infoMinTailDistance) {
				infoPanel.transform.localPosition = infoPanel.transform.localPosition - new Vector3(infoMinTailDistance - leftPadding, 0f, 0f);

			}
			infoLabel.GetComponent<PYLabel>().SetText(icon.paywall.passiveBonuses[0].description);
		}
	}

	private void ShowInfoHelper(bool show) {
		// Calls that ask for the state already shown do nothing, so the tweens are not restarted.
		if (show != isInfoShown) {
			isInfoShown = show;
			if (show) {
				info.gameObject.SetActive(true);
			}
			foreach (UIWidget widget in info.GetComponentsInChildren<UIWidget>()) {
				// A zero-length TweenAlpha puts each widget straight back to full alpha.
				TweenAlpha.Begin(widget.gameObject,0f,1f);
			}
			// The final scale is 1 when showing and 0.01 when hiding. After hiding, the panel is
			// deactivated and its scale restored to one, so the next show starts at full size.
			SingletonPersistant<PYAnimationFramework>.instance.Bounce(info.gameObject,0.3f,Vector3.one * 1.1f,Vector3.one * (show ? 1f : 0.01f)).onFinish = () => {
				if (!show) {
					info.gameObject.SetActive(false);
					info.transform.localScale = Vector3.one;
				}
			};
		}
	}
}
