/*
 * Pop-up for choosing a newly available player item: it listens for the child slider's selection,
 * unlocks the chosen item, equips it if asked, and then hides itself.
 */
using UnityEngine;

public class UpgradeNewPopUp : MISARENPopUp 
{

    private UpgradeNewPopUpSlider slider;

    public override void Start ()
    {
        base.Start ();

        UpgradeNewPopUpSlider s = GetComponentInChildren<UpgradeNewPopUpSlider>();

        s.OnSelect += OnItemSelected;
    }

    private void OnItemSelected(PlayerItem item, bool equip)
    {
        item.Unlock();

        if(equip)
        {
            Singleton<PlayerManager>.instance.EquipPlayerItem(item);
        }

        Singleton<PYUIController>.instance.Hide(gameObject);
    }

}
