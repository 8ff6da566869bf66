/*
 * Manages named UI layers, each a stack of GameObjects in which only the last entry is shown, and
 * creates a layer on first lookup as a child of the controller. Objects are instantiated from
 * prefab paths once per layer and cached under that path, which also becomes their name, so Goto
 * can match them. Show deactivates the current top and pushes the new object, while Hide removes
 * an entry and reactivates whatever is then on top. Each activation or deactivation also calls
 * Show or Hide on any UIObject component, and after each change OnLayerStatusChanged reports
 * whether the layer has entries and is enabled.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class UILayer : MonoBehaviour {
	public Dictionary<string, GameObject> dict = new Dictionary<string, GameObject>();
	/// <summary>
	/// Stack of shown objects; the last element is the visible top.
	/// </summary>
	[SerializeField] public List<GameObject> list = new List<GameObject>();
	/// <summary>
	/// Lets a layer be switched off without popping its stack; updateLayer reports it as hidden
	/// while false.
	/// </summary>
	public bool isEnabled = true;
}

[System.Serializable]
public class UIObject : MonoBehaviour {
	public bool didPreload;
	public bool destroyOnHide;

	public virtual void Start() {
		if(!didPreload) { Preload(); }
	}
	public virtual void Preload() {
		// A repeat call only logs an error; Start and UIController.Preload both check the flag
		// first, so neither repeats it.
		if(didPreload) { Debug.LogError(name + ": preloaded more than once!"); }
		didPreload = true;
	}
	public virtual void Show() {}
	public virtual void Hide() {}
	public virtual void Back() {}
}

[System.Serializable]
public class UIController : Singleton<UIController> {

	public delegate void delegateOnLayerStatusChanged (bool enabled, string layerName);
	public delegateOnLayerStatusChanged OnLayerStatusChanged;

	private Dictionary<string, UILayer> layers = new Dictionary<string, UILayer>();

	public UILayer GetLayer(string layerName) {
		UILayer layer;
		layers.TryGetValue(layerName, out layer);
		if(layer == null) {
			layer = new GameObject() {transform = {parent = this.transform}, name = layerName}.AddComponent<UILayer>();
			layers[layerName] = layer;
		}
		return layer;
	}

	public GameObject Get(string prefabPath, string layerName) {
		UILayer layer = GetLayer(layerName);
		GameObject obj = null;
		layer.dict.TryGetValue(prefabPath, out obj);
		// A failed instantiation caches nothing, so the next call tries again.
		if(obj == null) {
			obj = Macro.InstantiatePrefab(prefabPath);
			if(obj!=null) {
				obj.name = prefabPath;
				layer.dict[obj.name] = obj;
			}
		}
		return obj;
	}
	
	public GameObject Preload(string prefabPath, string layerName) {
		GameObject obj = Get(prefabPath, layerName);
		if(obj != null) {
			// Preloaded objects start inactive and are not pushed onto the stack.
			obj.SetActive(false);
			var uiObj = obj.GetComponent<UIObject>();
			if(uiObj != null && !uiObj.didPreload) {
				uiObj.Preload();
			}
		}
		return obj;
	}

	public GameObject Show(string prefabPath, string layerName) {
		GameObject obj = Get(prefabPath, layerName);
		Show(obj, layerName);
		return obj;
	}

	public void Show(GameObject obj, string layerName) {
		if(obj == null){return;}

		UILayer layer = GetLayer(layerName);
		GameObject current = GetCurrent(layerName);
		// Showing the current top again only reactivates it without pushing a duplicate, but an
		// object lower in the stack is pushed a second time.
		if(current == obj) {
			enable(current);
			layer.isEnabled = true;
			updateLayer(layerName);
			return;
		}

		disable(GetCurrent(layerName));
		enable(obj);
		layer.list.Add(obj);
		layer.isEnabled = true;
		updateLayer(layerName);
	}

	public bool Hide(GameObject obj, string layerName) {
		if(obj == null){return false;}

		UILayer layer = GetLayer(layerName);
		// Remove takes the first occurrence, which may be below the top; the top is then
		// reactivated, so a UIObject can receive Show again while already shown.
		if(layer.list.Remove(obj)) {
			disable(obj);
			enable(GetCurrent(layerName));
			updateLayer(layerName);
			return true;
		}
		return false;
	}

	public bool Hide(GameObject obj) {
		// Stops at the first layer, in dictionary order, that held the object.
		foreach(var layerName in layers.Keys) {
			if(Hide(obj, layerName)) {
				return true;
			}
		}
		return false;
	}
	
	public GameObject Goto(string overlayPath, string layerName) {
		GameObject obj = Get(overlayPath, layerName);
		Goto(obj, layerName);
		return obj;
	}
	
	public void Goto(GameObject obj, string layerName){
		if(obj == null){return;}

		UILayer layer = GetLayer(layerName);
		// Pops until the top has the target's name, and with no match the layer empties. A target
		// already on top stays, so with [A, B] Goto(B) hides nothing.
		while(layer.list.Count > 0) {
			GameObject top = GetCurrent(layerName);
			if(top != null && top.name == obj.name) {
				break;
			}
			HideCurrent(layerName);
		}
		updateLayer(layerName);
	}

	public void HideCurrent(string layerName) {
		GameObject obj = GetCurrent(layerName);
		if(obj != null) {
			Hide(obj, layerName);
		}
	}
	
	public void HideAll(string layerName) {
		UILayer layer = GetLayer(layerName);
		while(layer.list.Count > 0) {
			HideCurrent(layerName);
		}
		updateLayer(layerName);
	}
	
	private void disableAll(string layerName) {
		UILayer layer = GetLayer(layerName);
		foreach(var obj in layer.list) {
			disable(obj);
		}
	}
	
	
	
	private void disable(GameObject obj) {
		if(obj != null) {
			obj.SetActive(false);
			var uiObject = obj.GetComponent<UIObject>();
			if(uiObject != null) {
				uiObject.Hide();
			}
		}
	}
	
	private void enable(GameObject obj) {
		if(obj != null) {
			obj.SetActive(true);
			var uiObject = obj.GetComponent<UIObject>();
			if(uiObject != null) {
				uiObject.Show();
			}
		}
	}
	
	private void updateLayer(string layerName) {
		UILayer layer = GetLayer(layerName);
		// For example, an enabled layer with two entries reports true, while a disabled layer or
		// an empty one reports false.
		bool isBlockerVisible = layer.list.Count > 0 && layer.isEnabled;
		if(OnLayerStatusChanged != null) {
			OnLayerStatusChanged(isBlockerVisible, layerName);
		}
	}

	public void SetEnabled(bool enabled, string layerName) {
		UILayer layer = GetLayer(layerName);
		// When enabling, the top is activated before the flag is set; when disabling, the flag is
		// cleared first. The stack itself is not changed.
		if(enabled) {
			enable(GetCurrent(layerName));
			layer.isEnabled = true;
		}
		else {
			layer.isEnabled = false;
			disable(GetCurrent(layerName));
		}
		updateLayer(layerName);
	}


	public void Clear(string layerName) {
		UILayer layer = GetLayer(layerName);
		// Only the top is disabled, since lower entries were disabled when something was shown
		// over them. The status is reported once the list is cleared.
		disable(GetCurrent(layerName));
		layer.list.Clear();
		updateLayer(layerName);
	}

	public void ToggleEnabled(string layerName) {
		UILayer layer = GetLayer(layerName);
		SetEnabled(!layer.isEnabled, layerName);
	}
	
	public GameObject GetCurrent(string layerName) {
		UILayer layer = GetLayer(layerName);
		if(layer.list.Count > 0) {
			return layer.list[layer.list.Count-1];
		}
		return null;
	}

	public GameObject GetPrev(string layerName) {
		UILayer layer = GetLayer(layerName);
		if(layer.list.Count > 1) {
			return layer.list[layer.list.Count-2];
		}
		return null;
	}

	public void Back(string layerName) {
		var obj = GetCurrent(layerName);
		// Only forwards to the top's UIObject.Back; the controller pops nothing itself.
		if(obj != null) {
			var uiObj = obj.GetComponent<UIObject>();
			if(uiObj != null) {
				uiObj.Back();
			}
		}
	}
}
