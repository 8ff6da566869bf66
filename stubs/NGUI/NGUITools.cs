// Stand-in for NGUI's NGUITools: the helpers the scripts call (adding children, activation,
// finding components above and the camera of a layer, telling widgets their parent changed,
// sounds, which play nothing here).
using System.Collections.Generic;
using UnityEngine;

public static class NGUITools
{
	/// <summary>A new empty object under the parent, on its layer, at local zero with unit scale.</summary>
	public static GameObject AddChild(GameObject parent)
	{
		GameObject go = new GameObject();
		Adopt(parent, go);
		return go;
	}

	/// <summary>A copy of the prefab under the parent, on its layer, at local zero with unit scale.</summary>
	public static GameObject AddChild(GameObject parent, GameObject prefab)
	{
		GameObject go = (GameObject)Object.Instantiate(prefab);
		Adopt(parent, go);
		return go;
	}

	static void Adopt(GameObject parent, GameObject go)
	{
		if (parent == null) return;
		Transform t = go.transform;
		t.SetParent(parent.transform, false);
		t.localPosition = Vector3.zero;
		t.localRotation = Quaternion.identity;
		t.localScale = Vector3.one;
		go.layer = parent.layer;
	}

	/// <summary>The component on the object or the nearest above it.</summary>
	public static T FindInParents<T>(GameObject go) where T : Component
	{
		if (go == null) return null;
		for (Transform t = go.transform; t != null; t = t.parent)
		{
			T comp = t.gameObject.GetComponent<T>();
			if (comp != null) return comp;
		}
		return null;
	}

	/// <summary>The camera that draws the layer: a UI camera first, one that sees only that layer first.</summary>
	public static Camera FindCameraForLayer(int layer)
	{
		int mask = 1 << layer;
		Camera best = null;
		int bestScore = -1;
		foreach (Camera cam in Object.FindObjectsOfType<Camera>())
		{
			if ((cam.cullingMask & mask) == 0) continue;
			int score = (cam.cullingMask == mask ? 2 : 0) + (cam.GetComponent<UICamera>() != null ? 1 : 0);
			if (score > bestScore)
			{
				best = cam;
				bestScore = score;
			}
		}
		return best;
	}

	/// <summary>Tells the widgets and panels under the object that their parent changed.</summary>
	public static void MarkParentAsChanged(GameObject go)
	{
		if (go == null) return;
		foreach (UIRect rect in go.GetComponentsInChildren<UIRect>(true)) rect.ParentHasChanged();
	}

	public static bool GetActive(GameObject go) { return go != null && go.activeInHierarchy; }
	public static bool GetActive(Behaviour mb) { return mb != null && mb.enabled && mb.gameObject.activeInHierarchy; }

	public static void SetActive(GameObject go, bool state)
	{
		if (go != null) go.SetActive(state);
	}

	/// <summary>Destroys the object (after the frame), taking it out of its parent now.</summary>
	public static void Destroy(Object obj)
	{
		if (obj == null) return;
		GameObject go = obj as GameObject;
		if (go != null) go.transform.SetParent(null, true);
		Object.Destroy(obj);
	}

	/// <summary>There is no sound here: plays nothing and gives no audio source.</summary>
	public static AudioSource PlaySound(AudioClip clip) { return PlaySound(clip, 1f); }
	public static AudioSource PlaySound(AudioClip clip, float volume) { return null; }

	/// <summary>Adds (or sizes) a BoxCollider fitting the widget on the object.</summary>
	public static BoxCollider AddWidgetCollider(GameObject go)
	{
		if (go == null) return null;
		BoxCollider box = go.GetComponent<BoxCollider>();
		if (box == null) box = go.AddComponent<BoxCollider>();
		UIWidget w = go.GetComponent<UIWidget>();
		if (w != null) w.ResizeCollider();
		return box;
	}
}
