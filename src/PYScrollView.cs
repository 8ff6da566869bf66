using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// NPYScrollView that keeps track of the items themselves, not of the containers it wraps them
/// in: items lists what was added, a container can be hidden without dropping its item, and the
/// centred item and the end of loading are reported.
/// </summary>
public class PYScrollView : NPYScrollView {

	public delegate void delegateOnCenteredObjectChanged(GameObject obj);
	public delegateOnCenteredObjectChanged OnCenteredObjectChanged;

	public delegate void delegateOnLoaded(PYScrollView scrollView);
	public delegateOnLoaded OnLoaded;

	new public List<GameObject> items = new List<GameObject>();

	bool isListening = false;
	bool isLoaded = false;

	new public void AddItem(GameObject obj)
	{
		if (!isListening)
		{
			isListening = true;
			OnRecenter += delegate(GameObject centeredObject) {
				GameObject item = GetItemFromContainer(centeredObject);
				if (item != null && OnCenteredObjectChanged != null)
				{
					OnCenteredObjectChanged(item);
				}
			};
		}

		base.AddItem(obj);
		items.Add(obj);
	}

	new public void CenterOn(GameObject item)
	{
		base.CenterOn(items.Contains(item) ? GetContainerFromItem(item).gameObject : item);
	}

	public void SetContainerDisplayed(GameObject item, bool shown)
	{
		GetContainerFromItem(item).gameObject.SetActive(shown);
		grid.Reposition();
	}

	public Component GetContainerFromItem(GameObject item)
	{
		return item.transform.parent;
	}

	GameObject GetItemFromContainer(GameObject container)
	{
		foreach (GameObject item in items)
		{
			if (item == container || item.transform.parent == container.transform)
			{
				return item;
			}
		}
		return null;
	}

	/// <summary>
	/// The containers join the list on the update after they were added, so loading is over once
	/// every item added has its container listed.
	/// </summary>
	void LateUpdate()
	{
		if (!isLoaded && items.Count > 0 && base.items.Count >= items.Count)
		{
			isLoaded = true;
			if (OnLoaded != null)
			{
				OnLoaded(this);
			}
		}
	}
}
