/*
 * Button that shows a daily gift's icon and description, preloading itself the first time a gift
 * is assigned.
 */
using UnityEngine;

public class DailyGiftButton : PYUIObjectExtended {
    public UISprite icon;
    public UILabel label;
    private DailyGift _gift;

    public DailyGift gift {
        get { return _gift; }
        set {
            _gift = value;
            icon.spriteName = gift.icon;
			
			// Preload runs once, before the label text is set.
			if(!didPreload){
				Preload();
			}
			
            label.GetComponent<PYLabel>().SetText(gift.description, true);
        }
    }
}
