/*
 * Builds a horizontal scroll list with one selector per merchandise item, from the start of the
 * list through the item GetNextMerchandise(2) returns, and adds selectors as purchases bring more
 * items in reach. The selectors are kept in a dictionary keyed by item name, which
 * OnMerchPurchased uses to avoid duplicates and CenterOnMerchandise uses to scroll to an item.
 * Update shows the shop's total income with the same color and blink rules as the detail overlay.
 */
using UnityEngine;
using System.Collections.Generic;

public class MerchandiseOverlayHorizontal : MISARENOverlay 
{
    public NPYScrollView scrollView;
    public UILabel cps;

    private float previousCPS;
    private bool isCPSBlink = false;
    
    Dictionary<string, GameObject> dictionary = new Dictionary<string, GameObject>();

    public override void Preload ()
    {
        // Falls back to the first scroll view among the children when none was assigned.
        if (this.scrollView == null) 
        {
            this.scrollView = GetComponentInChildren<NPYScrollView>();
        }
        
        Merchandise nextMerch = MerchandiseManager.instance.GetNextMerchandise(2);
        int endIndex    = MerchandiseManager.instance.GetIndex(nextMerch);
        
        // The bound is inclusive, so the item at endIndex also gets a selector.
        for (int i = 0; i <= endIndex; i++)
        {
            Merchandise merch = MerchandiseManager.instance.merchandiseList[i];

            GameObject selector = Macro.InstantiatePrefab("UI/Merchandise/MerchandiseSelectorHorizontal");
            MerchandiseSelectorHorizontal selectorScripts = selector.GetComponent<MerchandiseSelectorHorizontal>();

            selectorScripts.merch = merch;

            this.scrollView.AddItem(selector);

            // Items sharing a name would share one entry, the later selector replacing the earlier
            // one.
            dictionary[merch.itemName] = selector;
        }
        

        MerchandiseManager.instance.OnMerchPurchased += OnMerchPurchased;
        base.Preload ();
    }

    public void CenterOnMerchandise (Merchandise merch)
    {
        // The dictionary indexer throws KeyNotFoundException for an item that has no selector yet.
        GameObject selector = this.dictionary[merch.itemName];
        this.scrollView.CenterOn(selector);
    }

    public override void Start ()
    {
        base.Start ();
        this.scrollView.grid.animateSmoothly = false;
    }

    void OnDestroy()
    {
        MerchandiseManager.instance.OnMerchPurchased -= OnMerchPurchased;
    }

    void OnDisable()
    {
        isCPSBlink = false;
    }

    void OnMerchPurchased (Merchandise merch)
    {
        List<Merchandise> nextMerchs = MerchandiseManager.instance.GetListOfNextMerchandise(2);

        foreach(Merchandise nextMerch in nextMerchs)
        {
            // Items already listed are skipped, so repeated purchases add only newly reachable
            // items.
            if (!this.dictionary.ContainsKey(nextMerch.itemName))
            {
                GameObject selector = Macro.InstantiatePrefab("UI/Merchandise/MerchandiseSelectorHorizontal");
                MerchandiseSelectorHorizontal selectorScripts = selector.GetComponent<MerchandiseSelectorHorizontal>();

                selectorScripts.merch = nextMerch;

                this.scrollView.AddItem(selector);

                this.dictionary[nextMerch.itemName] = selector;
            }
        }

    }

    void Update()
    {
        float cpsValue = (float)MerchandiseManager.instance.totalCPS;
        cps.text = string.Format("{0}/{1}", Macro.PriceString(cpsValue), LocalizationManager.instance.GetLocalization("SEC"));

        if (previousCPS <= 0 && cpsValue > 0)
            TweenColor.Begin(this.cps.gameObject, 0.3f, Constants.UI_COLOR_GREEN);
        else if(previousCPS > 0 && cpsValue <= 0)
            TweenColor.Begin(this.cps.gameObject, 0.3f, Constants.UI_COLOR_WHITE);

        // isCPSBlink stays false until the first Update after enabling, so that frame does not
        // blink against a stale previous value.
        if (isCPSBlink && cpsValue > previousCPS)
            PYAnimationFramework.instance.Blink(this.cps.gameObject, 0.1f, Vector3.one * 1f, Constants.UI_COLOR_WHITE, Constants.UI_COLOR_GREEN);

        previousCPS = cpsValue;

        isCPSBlink = true;
    }
}
