using UnityEngine;

/// <summary>
/// Result of the scratch card: the won daily gift, whose bonus is granted on accept. The older
/// DailyGiftResultPopUp does the work; this is the name the scratch card shows.
/// </summary>
public class UI_scratch_card_popup : DailyGiftResultPopUp {

	public void SetItem(DailyGift item) {
		gift = item;
	}

}
