/*
 * Maps each hub button to a demo scene, which is loaded by name. Unity can load a scene by name
 * only when it is included in the build settings.
 */
using UnityEngine;

public class HubController : MonoBehaviour
{
	string SceneAdNetwork = "AdScene";
	string SceneFlurry = "FlurryScene";
	string SceneGameKit = "GameKitScene";
	string SceneNative = "NativeScene";
	string SceneSocial = "SocialScene";
	string SceneStore = "StoreScene";

	void Start()
	{
	}

	public void OnAdNetworkPressed()
	{
		SwitchScene(SceneAdNetwork);
	}

	public void OnFlurryPressed()
	{
		SwitchScene(SceneFlurry);
	}

	public void OnGameKitPressed()
	{
		SwitchScene(SceneGameKit);
	}

	public void OnNativePressed()
	{
		SwitchScene(SceneNative);
	}

	public void OnSocialPressed()
	{
		SwitchScene(SceneSocial);
	}

	public void OnStorePressed()
	{
		SwitchScene(SceneStore);
	}

	private void SwitchScene(string scene)
	{
		// Skips the load when the target scene is already active, so pressing its button again
		// does not restart it.
		if(Application.loadedLevelName != scene)
		{
			Application.LoadLevel(scene);
		}
	}
}
