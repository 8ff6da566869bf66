/*
 * Pools instances loaded from Resources under Prefabs/, keeping one list per path.
 * InstantiatePrefab reactivates an inactive pooled instance when there is one. Otherwise it loads
 * and instantiates a new one and adds it to the pool. Deactivating an instance is what returns it
 * to the pool.
 */
using UnityEngine;
using System.Collections.Generic;

public class PYPrefabController : Singleton<PYPrefabController>
{
	private Dictionary<string, List<GameObject>> objects = new Dictionary<string, List<GameObject>>();
	
	/// <summary>
	/// Prewarms a folder: each prefab is instantiated under this object and deactivated, so later
	/// calls with path + '/' + name reuse it.
	/// </summary>
	public GameObject[] InstantiateFolder(string path)
	{
		var prefabs = Resources.LoadAll("Prefabs/"+path);
		var list = new List<GameObject>();
		foreach (GameObject prefab in prefabs)
		{
			var obj = InstantiatePrefab(path+"/"+prefab.name, gameObject);
			obj.SetActive(false);
			list.Add(obj);
		}
		return list.ToArray();
	}
	
	public GameObject InstantiatePrefab(string path, GameObject layer = null, bool reuseInactive = true)
	{
		GameObject obj = null;
		List<GameObject> list = null;
		objects.TryGetValue(path, out list);
		if (list == null)
		{
			list = new List<GameObject>();
			objects[path] = list;
		}
		else if (reuseInactive)
		{
			foreach (GameObject p in list)
			{
				if (p != null && !p.activeSelf)
				{
					p.SetActive(true);
					obj = p;
					break;
				}
			}
		}
		
		if (obj != null && layer != null && obj.transform.parent != layer.transform)
		{
			// Passing false to SetParent keeps the local position, rotation and scale under the
			// new parent.
			obj.transform.SetParent(layer.transform, false);
		}
		
		if (obj == null)
		{
			obj = GetPrefab(path, layer);
			list.Add(obj);
		}
		
		return obj;
	}
	
	private GameObject GetPrefab (string path, GameObject layer)
	{
		GameObject obj = null;
		var prefab = (GameObject)Resources.Load("Prefabs/"+path);
		if (prefab)
		{
			obj = (GameObject)Instantiate (prefab, prefab.transform.position, prefab.transform.rotation);
			if (obj != null && layer != null && obj.transform.parent != layer.transform)
			{
				obj.transform.SetParent(layer.transform, false);
			}
		}
		return obj;
	}
}
