/*
 * Shows a count badge for one notification type, hidden at zero and bouncing when the number
 * changes. Start looks up that type's notification once and copies its count on each count-changed
 * event, while other code such as GamePanel may assign count directly.
 */
using UnityEngine;

public class MenuNotificationBadge : MonoBehaviour 
{
    public UILabel label;
    public MenuNotificationManager.MenuNotificationType type;

    [SerializeField] int _count;
    public int count 
    {
        get { return this._count; }
        set 
        {
            // OnCountChanged runs before _count is stored, so it receives both the new and the
            // previous value.
            OnCountChanged(value, _count);
            _count = value;
        }
    }

    MenuNotification notification;

    protected virtual void Start()
    {
        notification    = MenuNotificationManager.instance.GetMenuNotification(type);

        MenuNotificationManager.instance.OnMenuNotificationCountChanged += OnMenuNotificationReceived;

        OnMenuNotificationReceived(null);

        GetComponent<UISprite>().MakePixelPerfect();
        label.leftAnchor.absolute   = -5;
        label.rightAnchor.absolute  = -3;
        label.bottomAnchor.absolute = 6;
        label.topAnchor.absolute    = 0;   
    }
    
    void OnDestroy()
    {
        MenuNotificationManager.instance.OnMenuNotificationCountChanged -= OnMenuNotificationReceived;
    }

    protected virtual void OnMenuNotificationReceived(MenuNotification mn)
    {
        // With type None or no notification found, events leave count alone and only direct
        // assignments change it.
        if (type != MenuNotificationManager.MenuNotificationType.None && notification != null)
        {
            this.count = notification.count;
        }
    }

    protected virtual void OnCountChanged(int count, int prevCount)
    {
        if(count != prevCount)
        {
            PYAnimationFramework.instance.Bounce(this.gameObject, 0.3f, Vector3.one * 1.3f, Vector3.one * 1.0f, 3);
        }

        // A zero count deactivates the whole badge object; a later nonzero assignment through
        // count reactivates it.
        this.gameObject.SetActive(count > 0);
        label.text      = string.Format("{0}", count.ToString());
        prevCount       = count;
    }
}
