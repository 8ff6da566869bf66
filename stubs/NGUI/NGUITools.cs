// Stand-in for NGUI's NGUITools: the helpers the scripts call (adding children, finding components
// above and the camera of a layer, a widget's collider; sounds play nothing here, and widgets need
// no word that their parent changed).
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

	/// <summary>Widgets and panels here keep nothing that depends on their parent: nothing to tell.</summary>
	public static void MarkParentAsChanged(GameObject go) { }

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
