using UnityEngine;

/// <summary>
/// Moves an older save onto the current item names, once. Restore already reads the entries saved
/// under an item's legacy name (ItemManager, PlayerManager); retrieving writes the profile back
/// under the current names and marks IS_DATA_RETRIEVED, so it is done only once.
/// </summary>
public class DataMappingController : Singleton<DataMappingController> {

	public void RetrieveData() {
		GameValueManager values = Singleton<GameValueManager>.instance;
		if(values.GetValue(GameValueManager.GameValueType.IS_DATA_RETRIEVED) > 0) {
			Debug.Log(name + ": data already retrieved");
			return;
		}
		if(!Singleton<ProfileManager>.instance.isReady) {
			// the profile is not restored yet: there is nothing mapped to write
			return;
		}
		// set first, so the save below keeps it
		values.SetValue(GameValueManager.GameValueType.IS_DATA_RETRIEVED, 1);
		Singleton<ProfileManager>.instance.SaveData();
		Debug.Log(name + ": data retrieved");
	}
}
