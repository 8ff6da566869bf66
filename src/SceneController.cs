/*
 * Singleton that loads a scene by name through Application.LoadLevel.
 */
using UnityEngine;

public class SceneController : Singleton<SceneController> {
	
	public void LoadScene(string sceneName) {
		Application.LoadLevel(sceneName);
	}
}
