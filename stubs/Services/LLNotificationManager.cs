// Stand-in for the local notification plug-in: keeps the scheduled reminders in a list instead of handing them to the device.
using System;
using System.Collections.Generic;

public static class LLNotificationSettings
{
	private const string ICON_FILE_NAME = "notification_icon";

	public static string IconFileName()
	{
		return ICON_FILE_NAME;
	}
}

public static class LLNotificationManager
{
	public class LocalNotification
	{
		public string Key;
		public string Body;
		public DateTime FireDate;
	}

	/// <summary>
	/// Every reminder scheduled and not cancelled, in scheduling order.
	/// </summary>
	public static readonly List<LocalNotification> Scheduled = new List<LocalNotification>();

	public static void ScheduleLocalNotification(string key, string id, string iconFileName, string title, string body, DateTime fireDate)
	{
		LocalNotification notification = new LocalNotification();
		notification.Key = key;
		notification.Body = body;
		notification.FireDate = fireDate;
		Scheduled.Add(notification);
	}

	public static void CancelAllLocalNotification(string key)
	{
		Scheduled.RemoveAll(notification => notification.Key == key);
	}
}
