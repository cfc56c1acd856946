// Stand-in for the local notification plug-in: keeps the scheduled reminders in a list and a file instead of handing them to the device.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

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

	private static readonly JsonSerializerOptions FileOptions = new JsonSerializerOptions { IncludeFields = true, WriteIndented = true };

	private static readonly List<LocalNotification> scheduled = new List<LocalNotification>();

	private static string loadedFrom;

	/// <summary>
	/// The phone keeps the reminders across starts; here they are kept in a file beside the prefs
	/// file.
	/// </summary>
	private static string FilePath
	{
		get
		{
			string prefs = Environment.GetEnvironmentVariable("GAME_PREFS_FILE");
			return (string.IsNullOrEmpty(prefs) ? "playerprefs.json" : prefs) + ".reminders.json";
		}
	}

	/// <summary>
	/// Every reminder scheduled and not cancelled, in scheduling order.
	/// </summary>
	public static List<LocalNotification> Scheduled
	{
		get
		{
			if (loadedFrom != FilePath)
			{
				loadedFrom = FilePath;
				scheduled.Clear();
				if (File.Exists(FilePath))
				{
					scheduled.AddRange(JsonSerializer.Deserialize<List<LocalNotification>>(File.ReadAllText(FilePath), FileOptions));
				}
			}
			return scheduled;
		}
	}

	public static void ScheduleLocalNotification(string key, string id, string iconFileName, string title, string body, DateTime fireDate)
	{
		LocalNotification notification = new LocalNotification();
		notification.Key = key;
		notification.Body = body;
		notification.FireDate = fireDate;
		Scheduled.Add(notification);
		Save();
	}

	public static void CancelAllLocalNotification(string key)
	{
		Scheduled.RemoveAll(notification => notification.Key == key);
		Save();
	}

	private static void Save()
	{
		File.WriteAllText(FilePath, JsonSerializer.Serialize(scheduled, FileOptions));
	}
}
