/*
 * Keeps a name-keyed set of Item subclasses for a Manager singleton and stores per-item state
 * through ESHelper under the key in jArrayKey. Save builds one ItemSavingWrapper per item that
 * ShouldSave allows, fills it through SaveItem and writes the whole map at once. Restore reads the
 * map back, matches each item by itemName or else legacyItemName, passes the match to RestoreItem
 * and then calls OnRestoreItem for every item. Both need Load to have set isLoaded first, and
 * subclasses do the actual copying of fields.
 */
using UnityEngine;
using System.Collections.Generic;

public class ItemManager<Instance, T> : Manager<Instance> 
	where Instance : Manager<Instance> 
	where T : Item 
{
	protected string jArrayKey;
	public Dictionary<string, T> items = new Dictionary<string, T>();

	// bool <-> int conversions
	public string FromBool( bool theBool ) {
		// Bools are stored as "1" or "0"; ToBool treats any number above zero as true, reads null
		// as false, and throws on text that isn't a 16-bit integer.
		return (theBool ? 1 : 0 ).ToString();
	}

	public bool ToBool( string theString ) {
		return (System.Convert.ToInt16(theString) > 0);
	}

	public T GetItem( string itemName ) {
		// A null or unknown name returns null, but only the null case is logged.
		if( itemName == null ) {
			Debug.LogError(	this.name + ": Null item name: " + itemName );
			return default(T);
		}
		if( !items.ContainsKey(itemName) ) {
			return default(T);
		}
		else {
			return items[itemName];
		}
	}

	public void AddItem( T item ) {
		if( item == null ) {
			Debug.LogError(	this.name + ": Tried to add null item to dictionary" );
			return;
		}
		if( item.itemName == null ) {
			Debug.LogError(	this.name + ": Tried to add item with null itemName to dictionary" );
			return;
		}
		// Items with an empty name are skipped without a log, and a later item with the same name
		// replaces the earlier one.
		if( item.itemName == string.Empty ) {
			return;
		}
		items[item.itemName] = item;
	}

	protected virtual bool ShouldSave(T item) {
		// always save
		return true;
	}

	public override void Save() {
		if( !isLoaded ) { 
			Debug.LogError(this.name + ": Tried to save data with uninitialised list");
			return;
		}

		// With no key set nothing is written here, but base.Save still runs.
		if( !string.IsNullOrEmpty(jArrayKey) ) { // if we have a key to store entries

			Dictionary<string, ItemSavingWrapper> savedWrappers = new Dictionary<string, ItemSavingWrapper>();

			// save items
			foreach( T item in items.Values ) {
				if( !ShouldSave(item) ) { continue; }
				// create saving wrapper for our item
				ItemSavingWrapper itemWrapper = new ItemSavingWrapper();
				SaveItem(item, itemWrapper);
				// add wrapper to our list
				savedWrappers[item.itemName] = itemWrapper;
			}

			ESHelper.SaveItemManagerValues(jArrayKey, savedWrappers);

		}
		base.Save();
	}

	public override void Restore() {
		if( !isLoaded ) { 
			Debug.LogError(this.name + ": Tried to restore data with uninitialised list");
			return;
		}

		Dictionary<string, ItemSavingWrapper> savedWrappers = ESHelper.ReadItemManagerValues(jArrayKey);

		// restore items
		foreach( T item in items.Values ) {

			// The current name is tried first, and the legacy name is used only when there is no
			// entry under the current one, so data saved before a rename still loads.
			ItemSavingWrapper itemWrapper = null;
			if( savedWrappers != null && savedWrappers.ContainsKey(item.itemName) ) { 
				itemWrapper = savedWrappers[item.itemName];
			}

			// backwards compatible against renamed items
			if( itemWrapper == null && savedWrappers != null && !string.IsNullOrEmpty(item.legacyItemName) && savedWrappers.ContainsKey(item.legacyItemName) ) {
				itemWrapper = savedWrappers[item.legacyItemName];
			}

			if( itemWrapper != null ) {
		        RestoreItem(item, itemWrapper);
			}

			// Runs for every item, whether or not saved data was found, so subclasses can derive
			// state after a restore.
			OnRestoreItem(item);
		}
		base.Restore();
	}

	protected virtual void SaveItem(T item, ItemSavingWrapper itemWrapper = null) { 
	}

	protected virtual void RestoreItem(T item, ItemSavingWrapper itemWrapper = null) { 
	}

	protected virtual void OnRestoreItem(T item) { }


	// reset save data for manager
	public override void Reset() {
		// Only the stored entry is deleted; items in memory keep their current state until
		// restored or changed.
		ForceReset();
	}
		
	public void ForceReset() {
		if( !string.IsNullOrEmpty(jArrayKey) ) {
			ESHelper.DeleteValue(jArrayKey);
		}
	}

}
