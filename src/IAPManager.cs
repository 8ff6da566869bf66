/*
 * Builds one IAPItem component per row of the "IAP" CSV, each on its own child GameObject, and
 * sorts the items into a Dollars or Premium list by price. Each item's OnPurchase is relayed
 * through the manager's own OnPurchase, so listeners can subscribe once instead of per item. The
 * only state saved per item is its purchased flag. Load creates the per-type lists before reading
 * the CSV because item creation adds to them.
 */
using System.Collections.Generic;
using UnityEngine;

public class IAPItem : Item {

    private string _title;
    private string _description;

    public delegate void delegateOnPurchase( IAPItem item );
    public delegateOnPurchase OnPurchase;
    
    /// <summary>
    /// The getter formats the stored text with the bonus through Macro.DescriptionString, while the
    /// setter stores raw text, so reading back gives the formatted form, not what was assigned.
    /// </summary>
    public string title { get { return Macro.DescriptionString( _title, bonus, 0); } set { _title = value; } }
    public string description { get { return Macro.DescriptionString( _description, bonus, 0); } set { _description = value; } }
    public float price;
    public float premium;
    public string icon;
    public Bonus bonus;
    public string productID;
    public bool isConsumable;
    public bool isPurchased;
    public string priceString;
    public Requirement requirement;
    
    private void Awake()
    {
        // Each purchasable item starts unlocked as soon as its component wakes.
        isUnlocked = true;
    }

    /// <summary>
    /// Sets the flag, activates the bonus with arguments 1, 1 and false, then raises OnPurchase,
    /// which the manager relays through OnPurchaseHelper.
    /// </summary>
    public void Purchase()
    {
        isPurchased = true;
        if (bonus != null) {
            bonus.Activate(1, 1, false);
        }

        if( OnPurchase != null )
        {
            OnPurchase(this);
        }
    }


}

public class IAPManager : ItemManager<IAPManager, IAPItem> 
{   
    public delegate void delegateOnPurchase(IAPItem iap);
    public delegateOnPurchase OnPurchase;

    public enum IAPType {
        Premium,
        Dollars
    }

    public Dictionary<IAPType, List<IAPItem>> dictionary = new Dictionary<IAPType, List<IAPItem>>();

    public override void Load() 
    {
        // Set before base.Load so the base class has the key for this manager's saved array.
        jArrayKey = Constants.JSON_KEY_IAP_ARRAY;

        // Every IAPType gets an empty list before the CSV rows are read, because
        // CreateItemFromData adds into these lists without checking.
        foreach (IAPType type in Macro.EnumArray<IAPType>()) {
            dictionary[type] = new List<IAPItem>();
        }

        Dictionary<string, string>[] csv = Macro.ReadCSVFile( "IAP" );
        foreach( Dictionary<string,string> currentItem in csv )
        {
            IAPItem item = CreateItemFromData( currentItem );
            AddItem(item);
        }
        
        base.Load();
    }
    
    private IAPItem CreateItemFromData(Dictionary<string, string> data)
    {
        GameObject gameObject = new GameObject();
        gameObject.transform.parent = this.gameObject.transform;
        gameObject.name = data[Constants.CSV_KEY_ITEM];

        IAPItem item = gameObject.AddComponent<IAPItem>();
        item.itemName = data[Constants.CSV_KEY_ITEM];
        item.title = data[Constants.CSV_KEY_VALUE];
        item.description = data[Constants.CSV_KEY_DESCRIPTION];
        item.icon = data[Constants.CSV_KEY_ICON];

        item.price = Macro.TryGetFloat( data, Constants.CSV_KEY_IAP_DOLLARS );
        item.premium = Macro.TryGetFloat( data, Constants.CSV_KEY_IAP_PREMIUM );

        item.bonus = BonusManager.instance.GetBonus( data );
        item.requirement = RequirementManager.instance.GetRequirement( data );

        // Routes this item's purchases to the manager-level OnPurchase event.
        item.OnPurchase += OnPurchaseHelper;

        item.productID = data["PRODUCT_ID_ANDROID"];
        // An item is consumable only when BONUS_TYPE is exactly "BONUS_PREMIUM"; every other bonus
        // type makes it non-consumable.
        item.isConsumable = data["BONUS_TYPE"] == "BONUS_PREMIUM" ? true : false;

        // Any positive dollar price makes this a Dollars item; a price of 0 falls to Premium. For
        // example, price 0 with premium 50 is listed under Premium.
        if( item.price > 0)
         {
             dictionary[IAPType.Dollars].Add(item);
         }
         else
         {
             dictionary[IAPType.Premium].Add(item);
         }

        return item;
    }

    private void OnPurchaseHelper( IAPItem item ) {
        if( OnPurchase != null ) {
            OnPurchase(item);
        }
    }

    /// <summary>
    /// Linear search that returns the first item whose product id matches, or null when none does.
    /// </summary>
    public IAPItem GetIAPItem( string productID )
    {
        foreach(IAPItem item in items.Values)
        {
            if(item.productID == productID)
            {
                return item;
            }
        }
        return null;
    }

    protected override void SaveItem( IAPItem item, ItemSavingWrapper itemWrapper )
    {
        Dictionary<string, string> data = new Dictionary<string, string>();
        data[Constants.JSON_KEY_PURCHASED] = FromBool( item.isPurchased );

        itemWrapper.items = data;
    }

    protected override void RestoreItem( IAPItem item, ItemSavingWrapper itemWrapper )
    {
        Dictionary<string, string> data = itemWrapper.items;
        // Indexes the key directly, so saved data without a purchased entry throws
        // KeyNotFoundException.
        item.isPurchased = ToBool( data[Constants.JSON_KEY_PURCHASED] );
    }
}
