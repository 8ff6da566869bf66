/*
 * Holds the references for a menu button: its menu type, notification badge, title and icon.
 */
using UnityEngine;

public class UpgradeButton : MonoBehaviour 
{
    public MenuNotificationManager.MenuNotificationType type;

    public MenuNotificationBadge badge;

    public UILabel labelTitle;
    public UISprite icon;
}
