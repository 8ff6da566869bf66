/*
 * Builds one LoginBonus per row of the "LoginBonus" CSV and tracks the reward day, cycling from 1
 * to the item count, along with the last claim time. After loading, it takes the fetched-time
 * callback. When a fetched UTC time is more than a day past the last claim, it tries to show the
 * calendar popup, which appears only if the manager is enabled and NewDay has set the pending
 * flag. RecordClaimEvent advances the day and stamps the claim with the most recently fetched
 * time.
 */
using System.Collections.Generic;
using System;
using UnityEngine;

public class LoginBonus : Item
{
    private string _description;
    public string description { get { return Macro.DescriptionString( _description, bonus.value, 0, false ); } set { _description = value; } }

    public string icon;
    public Bonus bonus;

}
public class LoginBonusManager : ItemManager<LoginBonusManager, LoginBonus>
{
    private const string itemNamePrefix = "DAY_";

    private DateTime lastClaim;
    private DateTime currentTime;

    private bool newDayToPopup;

    private int day = 1;

    public override void Load() 
    {
        jArrayKey = Constants.JSON_KEY_LOGINBONUS_ARRAY;

        Dictionary<string, string>[] csv = Macro.ReadCSVFile( "LoginBonus" );
        foreach( Dictionary<string,string> currentItem in csv )
        {
            LoginBonus item = CreateItemFromData( currentItem );
            AddItem(item);
        }

        base.Load();

		// Plain assignment, so this replaces any handler already set on the callback.
		FUSingleton<FUUtilityManager>.instance.OnFUUtilityTimeFetched = OnFUUtilityTimeFetched;
    }

    private void OnFUUtilityTimeFetched (bool success, DateTime UTCTime)
    {
        // TotalDays must exceed 1: 30 hours gives 1.25 and tries the popup, 20 hours does not. The
        // time is stored whatever the success flag says.
        if( (UTCTime - lastClaim).TotalDays > 1 )
        {
            ShowPopUpLoginBonus();
        }
        currentTime = UTCTime;
    }
    


    private LoginBonus CreateItemFromData(Dictionary<string, string> data)
    {
        GameObject gameObject = new GameObject();
        gameObject.transform.parent = this.gameObject.transform;
        gameObject.name = data[Constants.CSV_KEY_ITEM];        

        LoginBonus item = gameObject.AddComponent<LoginBonus>();
        item.itemName = data[Constants.CSV_KEY_ITEM];
        item.icon = data[Constants.CSV_KEY_ICON];
        
        item.bonus = BonusManager.instance.GetBonus( data );

        return item;
    }

    public void ShowPopUpLoginBonus()
    {
        // The pending flag is cleared before showing, so each NewDay allows at most one popup.
        if( isEnabled && newDayToPopup)
        {
            newDayToPopup = false;

            PYUIController.instance.Show<UI_login_calendar>();
        }
    }

    public void NewDay()
    {
        newDayToPopup = true;
    }

    public void RecordClaimEvent()
    {
        // Wraps after the last item: with 7 items, day 7 becomes 8 and then resets to 1.
        day++;

        // check end of the cycle
        if( day > items.Count )
        {
            day = 1;
        }

        // Uses the last fetched time; if none has been fetched yet, this is default(DateTime).
        lastClaim = currentTime;
    }

    public int GetRewardDay()
    {
        return day;
    }
    
    public override void Save() 
    {
        base.Save();
        ESHelper.SaveValue( Constants.JSON_KEY_LOGINBONUS_DAY, day.ToString() );
        ESHelper.SaveValue(Constants.JSON_KEY_LOGINBONUS_LAST_CLAIM, lastClaim.ToString());
    }
    
    public override void Restore()
    {
        base.Restore();
        string dayString = ESHelper.ReadValue( Constants.JSON_KEY_LOGINBONUS_DAY );
        string lastClaimString = ESHelper.ReadValue( Constants.JSON_KEY_LOGINBONUS_LAST_CLAIM );
        // A missing, unparsable or zero saved day becomes 1.
        day = 0;
        int.TryParse( dayString, out day );
        day = day == 0 ? 1 : day;
        // Falls back to a fixed date when no parsable claim time was saved.
        if(!DateTime.TryParse(lastClaimString, out lastClaim))
        {
            lastClaim = new DateTime (2015, 1, 1);
        }
    }
}
