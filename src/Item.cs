/*
 * Tracks whether a game item is unlocked and whether that unlock has been shown to the player yet.
 * It raises OnUnlock the first time Unlock succeeds and OnClearNew when ClearNew marks the item as
 * seen, and it counts as new only while it is unlocked and not yet shown.
 */
using UnityEngine;

public class Item : MonoBehaviour {

	public string itemName;
	public string legacyItemName;

	// unlock
	[SerializeField] bool _isUnlocked;

	public bool isUnlocked {
		get {
			return _isUnlocked;
		}
		set {
			_isUnlocked = value;
		}
	}

	public delegate void delegateOnUnlock(Item item);
	public delegateOnUnlock OnUnlock;

	/// <summary>
	/// Repeated calls do nothing, so OnUnlock fires at most once; setting isUnlocked directly
	/// raises no event.
	/// </summary>
	public void Unlock() {
		if( isUnlocked ) {	// we're already unlocked
			return;
		}
		isUnlocked = true;
		print ("Item Unlocked " + itemName);

		if( OnUnlock != null ) {
			OnUnlock(this);
		}
	}

	// newness
	[HideInInspector] public bool didShowNew = false;

	public bool isNew {
		get {
			return (!didShowNew && isUnlocked);
		}
	}

	public delegate void delegateOnClearNew(Item item);
	public delegateOnClearNew OnClearNew;

	/// <summary>
	/// Returns false and raises nothing when the item is still locked or has already been shown.
	/// </summary>
	public bool ClearNew() {
		if( isNew ) { // we can clear?
			didShowNew = true;

			if( OnClearNew != null ) {
				OnClearNew(this);
			}

			return true;
		} else {
			return false;
		}
	}

}
