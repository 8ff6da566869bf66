using UnityEngine;

/// <summary>
/// Marker placed on a badge sprite in a screen's prefab. typeString names a
/// MenuNotificationManager.MenuNotificationType (case ignored); at preload the screen replaces the
/// marker with a UI_menu_notification_badge of that type.
/// </summary>
public class UI_badge : MonoBehaviour {
	public string typeString;
}
