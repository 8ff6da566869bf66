using UnityEngine;

/// <summary>
/// One tab of a UI_scrollview_menu. The tab's object is named after the tab; obj is its content,
/// which holds the tab's PYScrollView and is shown only while the tab is selected.
/// </summary>
public class UI_scrollview_tab : MonoBehaviour {
	public GameObject obj;
}
