using UnityEngine;

/// <summary>
/// A menu button carrying a notification badge: the menu type, its badge, title and icon.
/// </summary>
public class MenuNotificationButton : UpgradeButton {
}
