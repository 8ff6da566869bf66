using UnityEngine;

/// <summary>
/// Badge added at preload in place of a UI_badge marker. It shows the count of its menu
/// notification and hides at zero. The type is set after the component is added and can be set
/// again later, so the count is read for the current type on every change.
/// </summary>
public class UI_menu_notification_badge : MenuNotificationBadge {

	protected override void Start()
	{
		// Added at run time, so the count label is found among the badge's children.
		if (label == null)
		{
			label = GetComponentInChildren<UILabel>(true);
		}
		base.Start();
	}

	protected override void OnMenuNotificationReceived(MenuNotification mn)
	{
		if (type != MenuNotificationManager.MenuNotificationType.None)
		{
			count = MenuNotificationManager.instance.GetMenuNotification(type).count;
		}
	}
}
