// Stand-in for the NativeToolkit plugin's local notifications (NativeToolkit). Each scheduled
// notification is printed and kept in a static list (a new one with the id of a kept one replaces
// it, as the device does); clearing empties the list.
using System;
using System.Collections.Generic;

public static class NativeToolkit
{
	public class LocalNotification
	{
		public string title;
		public string message;
		public int id;
		public int delayInMinutes;
		public string sound;
	}

	/// <summary>The notifications scheduled and not yet cleared.</summary>
	public static readonly List<LocalNotification> scheduledNotifications = new List<LocalNotification>();

	public static void ScheduleLocalNotification(string title, string message, int id, int delayInMinutes, string sound)
	{
		scheduledNotifications.RemoveAll(n => n.id == id);
		scheduledNotifications.Add(new LocalNotification { title = title, message = message, id = id, delayInMinutes = delayInMinutes, sound = sound });
		Console.WriteLine("[NativeToolkit] notification " + id + " in " + delayInMinutes + " min: " + title + " - " + message + (string.IsNullOrEmpty(sound) ? "" : " (sound " + sound + ")"));
	}

	public static void ClearAllLocalNotifications()
	{
		scheduledNotifications.Clear();
		Console.WriteLine("[NativeToolkit] notifications cleared");
	}

	/// <summary>Asks the player to allow notifications (an iOS step): allowed.</summary>
	public static void RegisteriOSLocalNotification()
	{
		Console.WriteLine("[NativeToolkit] notifications allowed");
	}
}
