/*
 * On accept, records that notifications were prompted, registers iOS local notifications and
 * closes.
 */
using UnityEngine;

public class NotificationMerchPopUp : MISARENPopUp {
	public UILabel label;

	public void OnAccept()
	{
		Singleton<GameValueManager>.instance.SetValue(GameValueManager.GameValueType.IS_NOTIFICATION_PROMPTED, 1);
		NativeToolkit.RegisteriOSLocalNotification();
		Back();
	}
}
