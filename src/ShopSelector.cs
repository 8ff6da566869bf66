/*
 * Shop list entry: after the base item update, shows the IAP item's icon at pixel-perfect size,
 * then applies SetIconSize(2).
 */
using UnityEngine;

public class ShopSelector : MISARENSelector<IAPItem>
{
    protected override void OnUpdateItem ()
    {
        base.OnUpdateItem ();

        if(item != null)
        {
            icon.spriteName = item.icon;
            icon.MakePixelPerfect();
            icon.SetIconSize(2);
        }  
    }
}
