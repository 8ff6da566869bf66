/*
 * Swaps the scene backdrop. LoadBackground destroys the current Background, instantiates the
 * prefab for the given item, and records its name and index so a repeat call is detected. Invalid
 * or already-loaded items leave the current background in place and return it.
 */
using UnityEngine;

public class BackgroundManager : Manager<BackgroundManager>
{
    #region variables

    public Background currentBackground;

    #endregion

    #region public functions

    public Background LoadBackground(PlayerItem backgroundItem)
    {
        if (backgroundItem == null || backgroundItem.itemName == null)
        {
            Debug.LogError("Null background");
            return currentBackground;
        }

        if (currentBackground != null && currentBackground.backgroundName == backgroundItem.itemName)
        {
            print(name + ": Background Already Loaded: " + backgroundItem.itemName);
            return currentBackground;
        }

        // remove our current background
        if (currentBackground != null) 
        {
			GameObject.Destroy(currentBackground.gameObject);
		}
		
		// grab data
		int i = PlayerItemManager.instance.GetIndexForItem(backgroundItem) + 1;
		
		// create object
		var prefabName = "Upgrades/Background/Background" + i;
		// A seasonal variant named with the controller's suffix is tried first, with the plain
		// prefab as the fallback.
		var prefab = Macro.InstantiatePrefab(prefabName + SeasonalController.instance.seasonalSuffix);
        if (prefab == null)
            prefab = Macro.InstantiatePrefab(prefabName);
		currentBackground = prefab.GetComponent<Background>();
        currentBackground.backgroundName = backgroundItem.itemName;
        // Background.Start reads this index to pick its combo effect, so it is set straight after
        // instantiating.
        currentBackground.backgroundIndex = i;
		
		Debug.Log(name + ": Loaded Background: " + backgroundItem.itemName);
		
		return currentBackground;
    }

    #endregion
}
