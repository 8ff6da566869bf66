/*
 * A ShopOverlay whose Back hides this pop-up instead of going to the main menu.
 */
using UnityEngine;

public class ShopPopUp : ShopOverlay 
{
    public override void Back ()
    {
        Singleton<PYUIController>.instance.Hide(gameObject);
    }
}
