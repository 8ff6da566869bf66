/*
 * Manages UI screens as stacks of GameObjects, one PYUILayer per layer name, created under this
 * object on first use. Initialize instantiates the PYUIObject prefabs in a Resources folder and
 * registers them, along with scene PYUIObjects, by type name. The generic and string forms of
 * Show, Hide, Goto and Get look screens up in that registry. Show pushes a screen onto a layer
 * chosen by component type, calling Hide on the screen it covers and Show on the new one. Hiding
 * the top screen calls Show on the one beneath it, and OnShow, OnHide and OnLayerUpdate report
 * these changes.
 */
using UnityEngine;
using System.Collections.Generic;

public class PYUIController : Singleton<PYUIController>
{
	public delegate void delegateOnLayerUpdate (PYUILayer layer, bool isShow);
	public delegate void delegateOnShow (PYUIObject obj);
	public delegate void delegateOnHide (PYUIObject obj);
	
	public delegateOnLayerUpdate OnLayerUpdate;
	public delegateOnShow OnShow;
	public delegateOnHide OnHide;

	private const string layerDefaultName = "Default";
	
	/// <summary>
	/// Each set of currentObject moves the old value here. disable assigns _prevObject back to
	/// currentObject, which swaps the two fields.
	/// </summary>
	private PYUIObject _prevObject;
	private PYUIObject _currentObject;
	
	private Dictionary<string, PYUILayer> layers = new Dictionary<string, PYUILayer>();
	/// <summary>
	/// Keyed by the PYUIObject's full type name, which is what the generic methods pass.
	/// </summary>
	public Dictionary<string, PYUIObject> dictionary = new Dictionary<string, PYUIObject>();
	/// <summary>
	/// Holds every registered GameObject: under the type name for PYUIObject screens, otherwise
	/// under the object name with '(Clone)' stripped.
	/// </summary>
	public Dictionary<string, GameObject> dictionaryObjects = new Dictionary<string, GameObject>();
	
	public FontLoader fontLoader { get; private set; }
	
	public PYUIObject currentObject
	{
		get { return _currentObject; }
		set
		{
			_prevObject = _currentObject;
			_currentObject = value;
		}
	}
	
	public List<PYUIObject> Initialize (string prefabFolderPath = "Prefabs/UI")
	{
		fontLoader = FindObjectOfType<FontLoader>();
		
		List<PYUIObject> list = new List<PYUIObject>();
		Object[] prefabs = Resources.LoadAll(prefabFolderPath);

		foreach (GameObject prefab in prefabs)
		{
			if (prefab.GetComponent<PYUIObject>() == null)
			{
				continue;
			}
			
			GameObject obj = InitializeObject(Instantiate(prefab));
			obj.SetActive(false);
			
			if (obj != null)
			{
				list.Add(obj.GetComponent<PYUIObject>());
			}
		}
		
		// FindObjectsOfType returns only active objects, so the instances deactivated above are
		// not registered again. A scene object of the same type replaces the prefab instance's
		// entry.
		foreach(PYUIObject uiObject in FindObjectsOfType<PYUIObject>())
		{
			InitializeObject(uiObject.gameObject);
		}
		
		return list;
	}
	
	public GameObject ShowForPath (string prefabPath, string layerName = null)
	{
		GameObject obj = GetForPath(prefabPath);
		Show(obj, layerName);
		return obj;
	}
	
	private GameObject GetForPath (string prefabPath)
	{		
		// Looks up the last path segment, so 'UI/Shop' checks 'Shop'. On a miss, the pooled prefab
		// is instantiated and registered.
		string[] split = prefabPath.Split('/');
		string name = split[split.Length-1];
		GameObject obj = null;
		
		if (dictionaryObjects.ContainsKey(name))
		{
			obj = dictionaryObjects[name];
		}
		else
		{
			obj = InitializeObject(Singleton<PYPrefabController>.instance.InstantiatePrefab(prefabPath));
		}
		
		return obj;
	}
	
	private GameObject InitializeObject (GameObject obj)
	{
		obj.name = obj.name.Replace("(Clone)", string.Empty);
		string key = obj.name;
		
		PYUIObject pyObject = obj.GetComponent<PYUIObject>();
		if (pyObject != null)
		{
			
			// Preloading here means the PYUIObject's own Start finds didPreload set and does not
			// preload again.
			if (!pyObject.didPreload)
			{
				pyObject.Preload();
			}
			
			key = pyObject.GetType().ToString ();
			dictionary[key] = pyObject;
		}
		
		dictionaryObjects[key] = obj;
		return obj;
	}
	
	public T Show <T>(string layerName = null) where T : PYUIObject
	{
		return (T)Show(typeof(T).ToString(), layerName);
	}
	
	public T Hide <T>() where T : PYUIObject
	{
		return (T)Hide(typeof(T).ToString());
	}
	
	public T Goto <T>(string layerName = null) where T : PYUIObject
	{
		return (T)Goto(typeof(T).ToString(), layerName);
	}
	
	public T Get <T>() where T : PYUIObject
	{
		return (T)Get(typeof(T).ToString());
	}

	public PYUIObject Show (string key, string layerName = null)
	{
		PYUIObject obj = Get(key);
		Show(obj.gameObject, layerName);
		return obj;
	}
	
	public PYUIObject Get (string key)
	{
		if (dictionary.ContainsKey(key))
		{
			return dictionary[key];
		}
		else
		{
			Debug.LogError("Error Getting UI Object: "+key);
		}
		return null;
	}

	public PYUIObject Hide (string key)
	{
		PYUIObject obj = Get(key);
		HideAny(obj.gameObject);
		return obj;
	}
	
	public PYUIObject Goto (string key, string layerName = null)
	{
		PYUIObject obj = Get(key);
		Goto(obj.gameObject, layerName);
		return obj;
	}

	public PYUILayer GetLayer (string layerName = null)
	{
		if (string.IsNullOrEmpty(layerName))
		{
			layerName = layerDefaultName;
		}
		
		PYUILayer layer;
		layers.TryGetValue(layerName, out layer);
		
		
		if (layer == null)
		{
			var layerObject = new GameObject();
			layerObject.transform.parent = transform;
			layerObject.name = layerName;
			layer = layerObject.AddComponent<PYUILayer>();
			layers[layerName] = layer;
		}
		
		return layer;
	}
	
	public void Show (GameObject obj, string layerName = null)
	{
		if (obj == null)
		{
			return;
		}
		
		// The layerName argument is replaced: pop-ups and pull-ups get their own layers, and
		// everything else goes to the overlay layer.
		if (obj.GetComponent<MISARENPopUp>())
		{
			layerName = Constants.UI_LAYER_POPUP;
		}
		else if (obj.GetComponent<UI_overlay_pull_up>())
		{
			layerName = Constants.UI_LAYER_PULLUP;
		}
		else
		{
			layerName = Constants.UI_LAYER_OVERLAY;
		}
			
		
		PYUILayer layer = GetLayer(layerName);
		
		GameObject prev = GetCurrent(layerName);
		
		
		// Showing the screen already on top runs enable again without pushing a duplicate entry.
		if (prev == obj)
		{
			enable (prev);
			layer.isEnabled = true;
			updateLayer(layerName);
		}
		else
		{
			// The covered screen gets PYUIObject.Hide, but its GameObject stays active.
			disable(prev);
			enable (obj);
			
			layer.list.Add(obj);
			layer.isEnabled = true;
			updateLayer(layerName);
		}
		
		if (OnShow != null)
		{
			OnShow(obj.GetComponent<PYUIObject>());
		}
		
		print ("Show: "+obj.name);
	}
	
	public bool Hide (GameObject obj)
	{
		return HideAny(obj);
	}
	
	public bool Hide (GameObject obj, string layerName)
	{
		if (obj == null)
		{
			return false;
		}
		
		PYUILayer layer = GetLayer(layerName);
		// Example: with [A, B, C], hiding C removes index 2 and shows B. Hiding B removes index 1,
		// leaves C on top, and shows nothing.
		GameObject prev = GetPrev(layerName);
		
		for (int i=layer.list.Count-1; i>=0; i--)
		{
			if (layer.list[i] == obj)
			{
				layer.list.RemoveAt(i);
				disable(obj);
				// Only an object on top uncovers the one below it.
				if (i == layer.list.Count) enable (prev);
				updateLayer(layerName);
				
				if (OnHide != null)
				{
					OnHide(obj.GetComponent<PYUIObject>());
				}
				
				print ("Hide: "+obj.name);
				return true;
			}
		}
		
		return false;
	}
	
	public void Goto (GameObject obj, string layerName = null)
	{	
		if (obj == null)
		{
			return;
		}
		
		PYUILayer layer = GetLayer(layerName);
		
		// Pops from the top until the top object's name equals obj's name; if no name matches, the
		// layer ends empty. obj itself is not pushed or shown here.
		while (layer.list.Count > 0)
		{
			GameObject prev = GetCurrent(layerName);
			if (prev != null && prev.name == obj.name)
			{
				break;
			}
			
			HideCurrent(layerName);
		}
		
		updateLayer(layerName);
	}
	
	public void HideCurrent (string layerName = null)
	{
		GameObject obj = GetCurrent(layerName);
		if (obj != null)
		{
			Hide(obj, layerName);
		}
	}
	
	public void HideAll (string layerName = null)
	{
		// No layer named: every layer is emptied, since Show never puts anything on the default one.
		if (layerName == null)
		{
			// Iterates over a copy of the names, so a layer added while hiding does not invalidate
			// the enumeration.
			foreach (string key in new List<string>(layers.Keys))
			{
				HideAll(key);
			}
			return;
		}
		PYUILayer layer = GetLayer(layerName);
		while (layer.list.Count > 0)
		{
			HideCurrent(layerName);
		}
		updateLayer(layerName);
	}
	
	public bool HideAny (GameObject obj)
	{
		// Layers are tried in dictionary order, and the search stops at the first layer that held
		// obj.
		foreach (string key in layers.Keys)
		{
			if (Hide (obj, key))
			{
				return true;
			}
		}
		
		return false;
	}
	
	private void disableAll (string layerName)
	{
		PYUILayer layer = GetLayer(layerName);
		foreach (GameObject obj in layer.list)
		{
			disable(obj);
		}
	}

	/// <summary>
	/// Only calls PYUIObject.Hide; the GameObject is left active.
	/// </summary>
	private void disable (GameObject obj)
	{
		if (obj != null)
		{
			PYUIObject pyobj = obj.GetComponent<PYUIObject>();
			if (pyobj != null)
			{
				pyobj.Hide();
			}

			currentObject = _prevObject;
		}
	}
	
	private void enable (GameObject obj)
	{
		if (obj != null)
		{
			obj.SetActive(true);
			PYUIObject pyobj = obj.GetComponent<PYUIObject>();
			if (pyobj != null)
			{
				pyobj.Show();
			}

			// Set even when obj has no PYUIObject, in which case currentObject becomes null.
			currentObject = pyobj;
		}
	}
	
	private void updateLayer (string layerName)
	{
		PYUILayer layer = GetLayer(layerName);
		// Listeners get false for an empty or disabled layer, and true otherwise.
		bool isShow = layer.list.Count > 0 && layer.isEnabled;
		
		if (OnLayerUpdate != null)
		{
			OnLayerUpdate(layer, isShow);
		}
	}
	
	public void SetEnabled (bool enabled, string layerName = null)
	{
		PYUILayer layer = GetLayer(layerName);
		
		if (enabled)
		{
			enable(GetCurrent(layerName));
			layer.isEnabled = true;
		}
		else
		{
			layer.isEnabled = false;
			// The flag is cleared first. The top screen stays on the stack, and SetEnabled(true)
			// shows it again.
			disable(GetCurrent(layerName));
		}
		
		updateLayer(layerName);
	}
	
	public void Clear (string layerName = null)
	{
		PYUILayer layer = GetLayer(layerName);
		// Only the top screen gets a Hide call; the entries below it are dropped without one.
		disable(GetCurrent(layerName));
		layer.list.Clear();
		updateLayer(layerName);
	}
	
	public void ToggleEnabled (string layerName = null)
	{
		PYUILayer layer = GetLayer(layerName);
		SetEnabled(!layer.isEnabled, layerName);
	}
	
	public GameObject GetCurrent (string layerName = null)
	{
		PYUILayer layer = GetLayer(layerName);
		
		if (layer.list.Count > 0)
		{
			// The last list entry is the top of the stack.
			return layer.list[layer.list.Count-1];
		}
		
		return null;
	}
	
	public GameObject GetPrev (string layerName = null)
	{
		PYUILayer layer = GetLayer(layerName);
		
		if (layer.list.Count > 1)
		{
			return layer.list[layer.list.Count-2];
		}
		
		return null;
	}
}
