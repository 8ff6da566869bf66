/*
 * PlayerItem selector whose item update is overridden with nothing, so the base behaviour is
 * skipped.
 */
using UnityEngine;

public class UpgradeNewPopUpSelector : MISARENSelector<PlayerItem> 
{
    protected override void OnUpdateItem ()
    {
    }
}
