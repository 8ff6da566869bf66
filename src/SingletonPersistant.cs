/*
 * Lazily provides one instance of T: the getter first looks for an existing one in the scene, and
 * otherwise creates a GameObject that persists across scene loads and adds T to it. Once any
 * instance is destroyed, the static isDestroyed flag makes the getter return null for the rest of
 * the run, so it cannot create a new one during shutdown.
 */
using UnityEngine;

public class SingletonPersistant<T> : MonoBehaviour where T : MonoBehaviour {

	private static T _instance;
	public static T instance { 
		get {
			if (isDestroyed){
				return null;
			}
			if (_instance == null){
				_instance = FindObjectOfType (typeof(T)) as T;
				if ( _instance == null){
					GameObject empty = new GameObject (typeof(T).Name);
					DontDestroyOnLoad (empty);
					_instance = empty.AddComponent (typeof(T)) as T;
				}
			}
			return _instance;
		}
	}

	protected virtual void OnDestroy() {
		if (_instance) {
			Destroy (_instance);
		}
		_instance = null;
		isDestroyed = true;		// avoid recursion
	}

	static bool isDestroyed = false;

}
