using UnityEngine;

/// <summary>
/// An opened tip's bonus, shown by the older tip animation. It is the promotion pop-up under the
/// name and member that animation uses.
/// </summary>
public class GETipUI : UI_promo_popup {

	public GameEvent gameEvent {
		get {
			return item;
		}
		set {
			SetItem(value);
		}
	}

}
