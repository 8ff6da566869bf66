using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Daily login calendar: one cell per login bonus, days before the reward day marked as claimed.
/// Claiming grants the bonus of the reward day and records the claim.
/// </summary>
public class UI_login_calendar : MISARENPopUp {

	List<LoginBonus> bonuses = new List<LoginBonus>();
	List<GameObject> days = new List<GameObject>();

	public override void OnPreload() {
		base.OnPreload();

		// The cells are copies of the template, in table order, so cell i is day i + 1.
		GameObject template = GetObject("t_day");
		foreach (LoginBonus bonus in Singleton<LoginBonusManager>.instance.items.Values) {
			GameObject day = Instantiate(template) as GameObject;
			day.name = bonus.itemName;
			day.transform.SetParent(template.transform.parent, false);
			day.transform.Find("day_icon").GetComponent<UISprite>().spriteName = bonus.icon;
			bonuses.Add(bonus);
			days.Add(day);
		}
		template.SetActive(false);
		GetObject("grid").GetComponent<UIGrid>().Reposition();

		Localization.onLocalize += OnLanguageChanged;
	}

	void OnLanguageChanged() {
		if (isShown) {
			UpdateDays();
		}
	}

	void OnDestroy() {
		Localization.onLocalize -= OnLanguageChanged;
	}

	public override void OnShow() {
		base.OnShow();
		UpdateDays();
	}

	LoginBonus rewardBonus {
		get {
			int day = Singleton<LoginBonusManager>.instance.GetRewardDay();
			return day >= 1 && day <= bonuses.Count ? bonuses[day - 1] : null;
		}
	}

	void UpdateDays() {
		int rewardDay = Singleton<LoginBonusManager>.instance.GetRewardDay();
		for (int i = 0; i < days.Count; i++) {
			int day = i + 1;
			Transform cell = days[i].transform;
			cell.Find("day_label").GetComponent<UILabel>().text = Macro.DescriptionString("LOGIN_BONUS_DAY", day, 0, false);
			cell.Find("day_bonus").GetComponent<UILabel>().text = bonuses[i].bonus != null ? bonuses[i].bonus.description : string.Empty;
			cell.Find("day_claimed").gameObject.SetActive(day < rewardDay);
			// Today's cell stands out.
			cell.localScale = Vector3.one * (day == rewardDay ? 1.15f : 1f);
		}

		GetLabel("txt_title").SetText("LOGIN_BONUS_TITLE", true);
		LoginBonus bonus = rewardBonus;
		GetLabel("txt_bonus").SetText(bonus != null && bonus.bonus != null ? bonus.bonus.description : string.Empty, false);
	}

	#region Buttons

	public void btn_claim() {
		// A second tap while the pop-up closes claims nothing more.
		if (!isShown) {
			return;
		}
		LoginBonus bonus = rewardBonus;
		HideSelf();
		if (bonus != null && bonus.bonus != null) {
			bonus.bonus.Activate(1f, 1f, false);
		}
		Singleton<LoginBonusManager>.instance.RecordClaimEvent();
	}

	#endregion

}
