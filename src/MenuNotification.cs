/*
 * Holds a notification count for one menu entry, and it can add up the counts of sub-menus. Add
 * subscribes to a sub-menu's OnCountChanged, and every change there recomputes this count as the
 * sum over all listed sub-menus. Because the count setter raises this item's own event, a parent
 * that lists this menu updates in turn, so totals propagate up a chain of menus.
 */
using System.Collections.Generic;

public class MenuNotification : Item {

    public delegate void delegateOnCountChanged(MenuNotification notification);
    public delegateOnCountChanged OnCountChanged;

	public MenuNotificationManager.MenuNotificationType type;

    private int _count;
    public int count 
	{
		get { return _count; }
		set 
		{
			// Raises OnCountChanged on every assignment, even when the value does not change.
			_count = value;
            if (OnCountChanged != null)
            {
                OnCountChanged(this);
            }
		}
	}

    public List<MenuNotificationManager.MenuNotificationType> subMenus = new List<MenuNotificationManager.MenuNotificationType>();

    /// <summary>
    /// Only subscribes; this count stays as it is until a sub-menu's count next changes.
    /// </summary>
    public void Add( MenuNotificationManager.MenuNotificationType type ) {
        subMenus.Add(type);
        MenuNotification subMenuNotification = MenuNotificationManager.instance.GetMenuNotification(type);
        subMenuNotification.OnCountChanged += OnSubMenuCountChanged;
    }

    public void Remove( MenuNotificationManager.MenuNotificationType type ) {
        subMenus.Remove(type);
        MenuNotification subMenuNotification = MenuNotificationManager.instance.GetMenuNotification(type);
        subMenuNotification.OnCountChanged -= OnSubMenuCountChanged;
    }

    /// <summary>
    /// Ignores which sub-menu changed and sums the current counts of all sub-menus in the list.
    /// </summary>
    private void OnSubMenuCountChanged(MenuNotification notification) {
        int totalCount = 0;
        foreach(MenuNotificationManager.MenuNotificationType t in subMenus) 
        {
            totalCount += MenuNotificationManager.instance.GetMenuNotification(t).count;
        }
        count = totalCount;
    }
}
