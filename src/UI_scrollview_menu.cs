using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Tabs grouped by name over the host's hierarchy: a group is a child of the host named after the
/// group, and each of its tabs a child of the group named after the tab. Only one group is shown
/// at a time, and in it only the selected tab's content; a tab's own button selects it.
/// </summary>
public class UI_scrollview_menu : MonoBehaviour {

	public delegate void delegateOnSetTab(UI_scrollview_tab tab);
	public delegateOnSetTab OnSetTab;

	Dictionary<string, GameObject> groups = new Dictionary<string, GameObject>();
	Dictionary<string, List<UI_scrollview_tab>> groupTabs = new Dictionary<string, List<UI_scrollview_tab>>();

	public void LoadGroup(string[] tabNames, string groupName)
	{
		Transform group = transform.Find(groupName);
		if (group == null)
		{
			Debug.LogError(groupName + " Not Found in " + name);
			return;
		}
		groups[groupName] = group.gameObject;
		groupTabs[groupName] = new List<UI_scrollview_tab>();

		foreach (string tabName in tabNames)
		{
			Transform t = group.Find(tabName);
			if (t == null)
			{
				Debug.LogError(tabName + " Not Found in " + groupName);
				continue;
			}

			UI_scrollview_tab tab = t.GetComponent<UI_scrollview_tab>();
			if (tab == null)
			{
				tab = t.gameObject.AddComponent<UI_scrollview_tab>();
			}
			if (tab.obj == null)
			{
				tab.obj = t.GetComponentInChildren<PYScrollView>(true).gameObject;
			}
			groupTabs[groupName].Add(tab);

			// The tab's button selects it; this replaces the call by name the screen gave it.
			UIButton button = t.GetComponent<UIButton>();
			if (button != null)
			{
				string theTabName = tabName;
				EventDelegate.Set(button.onClick, delegate() {
					SetTab(theTabName, groupName);
				});
			}
		}
	}

	public UI_scrollview_tab GetTab(string tabName, string groupName)
	{
		foreach (UI_scrollview_tab tab in groupTabs[groupName])
		{
			if (tab.name == tabName)
			{
				return tab;
			}
		}
		return null;
	}

	public void SetGroup(string groupName)
	{
		foreach (KeyValuePair<string, GameObject> group in groups)
		{
			group.Value.SetActive(group.Key == groupName);
		}
	}

	/// <summary>
	/// Shows this tab's content and hides the content of the group's other tabs (their buttons
	/// stay), then reports the tab.
	/// </summary>
	public void SetTab(string tabName, string groupName)
	{
		UI_scrollview_tab selected = null;
		foreach (UI_scrollview_tab tab in groupTabs[groupName])
		{
			tab.obj.SetActive(tab.name == tabName);
			if (tab.name == tabName)
			{
				selected = tab;
			}
		}

		if (selected != null && OnSetTab != null)
		{
			OnSetTab(selected);
		}
	}
}
