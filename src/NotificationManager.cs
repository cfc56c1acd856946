/*
 * Schedules local reminders for the daily gift and the free timed chest, each under a fixed key so
 * it can be cancelled and replaced. The on/off switch, the text rotation indexes and the last
 * chest reminder date are kept in player prefs. Turning reminders on or off, or calling
 * UpdateNotifications, either reschedules reminders or clears both. Each registration cancels the
 * old entries for its key and moves early-morning times to 10:00. It then picks the next localised
 * text in rotation and, for repeating reminders, schedules up to fourteen daily copies.
 */
using UnityEngine;

public class NotificationManager : SingletonMonoBehaviour<NotificationManager>
{
    private const string IS_ENABLE_BADGE_ICON_REMOTE_KEY = "IsEnableBadgeIcon";

    /// <summary>
    /// Each key groups one reminder kind: RegisterNotification and ClearAllNotification cancel
    /// everything under it, so scheduling and cancelling must use the same string.
    /// </summary>
    private const string DAILY_GIFT_NOTIFICATION_KEY = "Daily gift ready";
    private const string FREE_CHEST_NOTIFICATION_KEY = "Free chest ready";

    /// <summary>
    /// ChooseDate moves any fire time with an hour below MIN_NOTIFICATION_HOUR to that hour.
    /// </summary>
    private const int MAX_NOTIFUCATION_HOUR = 23;
    private const int MIN_NOTIFICATION_HOUR = 10;

    /// <summary>
    /// Localisation keys picked in turn by DailyGiftTextNumber; the index wraps at the array
    /// length, so a new entry joins the rotation.
    /// </summary>
    private string[] dailyGiftTexts = new string[]
    {
        "notifications.dailygift.text0",
        "notifications.dailygift.text1",
        "notifications.dailygift.text2",
        "notifications.dailygift.text3"
    };

    private string[] freeChestTexts = new string[]
    {
        "notifications.freechest.text0",
        "notifications.freechest.text1",
        "notifications.freechest.text2",
    };

    public bool IsNotificationsEnabled
    {
		// Defaults to enabled when never set; the private setter saves the value, then reschedules
		// or clears all reminders.
		get { return CustomPlayerPrefs.GetBool("Notification", true); }
        private set
        {
			CustomPlayerPrefs.SetBool("Notification", value);
            UpdateNotifications();
        }
    }

    private int FreeChestTextNumber
    {
		// Index into freeChestTexts, 0 when unsaved; IncreaseTextsNumbers keeps it below the array
		// length.
		get { return CustomPlayerPrefs.GetInt("notify_free_chest_text_number"); }
		set { CustomPlayerPrefs.SetInt("notify_free_chest_text_number", value); }
    }

    private int DailyGiftTextNumber
    {
		get { return CustomPlayerPrefs.GetInt("notify_daily_gift_text_number"); }
		set { CustomPlayerPrefs.SetInt("notify_daily_gift_text_number", value); }
    }

    private System.DateTime LastUpdateDate
    {
		// Set to the time reminders were switched off; MinValue when never saved.
		get { return CustomPlayerPrefs.GetDateTime("notify_show_count", System.DateTime.MinValue); }
		set { CustomPlayerPrefs.SetDateTime("notify_show_count", value); }
    }

    private System.DateTime LastFreeChestNotifyDate
    {
		// Fire date of the last chest reminder; MinValue forces RegisterFreeChest to schedule
		// again.
		get { return CustomPlayerPrefs.GetDateTime("last_free_chest_notify_date", System.DateTime.MinValue); }
		set { CustomPlayerPrefs.SetDateTime("last_free_chest_notify_date", value); }
    }

    private void Start()
    {
        // Reschedules on startup so the reminders follow the latest gift and chest dates.
        ResetAppBadgeIcon();
        UpdateNotifications();
    }

    public void Register()
    {
        EnableNotifications();
    }

    public void UpdateNotifications(RidesNotificationType type = RidesNotificationType.None)
    {
        if(IsNotificationsEnabled)
        {
            // None refreshes both reminders; a specific type refreshes only that one.
            switch(type)
            {
                case RidesNotificationType.DailyGift:
                    RegisterDailyGift();
                    break;
                case RidesNotificationType.FreeChest:
                    RegisterFreeChest();
                    break;
                case RidesNotificationType.None:
                    RegisterDailyGift();
                    RegisterFreeChest();
                    break;
            }
        }
        else
        {
            // Turned off: the scheduled reminders are cancelled, and the chest one is scheduled
            // again once reminders are turned back on.
            ClearAllNotification(RidesNotificationType.DailyGift);
            ClearAllNotification(RidesNotificationType.FreeChest);
            LastFreeChestNotifyDate = System.DateTime.MinValue;
        }
    }
	
    public void RegisterNotification(RidesNotificationType type, System.DateTime fireDate, bool isRepeatEveryDay = false)
    {
        string key = ChoseKeyString(type);

        // Old entries for this key are cancelled first, so registering again replaces reminders
        // instead of adding to them.
        UnregisterLocalNotification(key);

        var date = ChooseDate(fireDate);
        // The text is chosen before IncreaseTextsNumbers advances the index, so this call uses the
        // current index and the next call gets the following text.
        var notificationText = ChoseNotificationString(type);

        // The localised text is passed as both the notification id and the alert body.
        RegisterLocalNotification(key, notificationText, notificationText, date, isRepeatEveryDay);
        IncreaseTextsNumbers(type);
    }

    public void EnableNotifications()
    {
        IsNotificationsEnabled = true;
    }

    public void DisableNotifications()
    {
        IsNotificationsEnabled = false;
        LastUpdateDate = System.DateTime.Now;
    }

    private void RegisterDailyGift()
    {
        var lastDateTime = ProgressManager.Instance.LastGiftDate;

        // Due one day after the gift was last claimed, and repeated daily.
        RegisterNotification(RidesNotificationType.DailyGift, lastDateTime.AddDays(1f), true);
    }

    private void RegisterFreeChest()
    {
        var lastDateTime = ProgressManager.Instance.LastTimerChestDate;
        // The chest is taken to be ready four hours after its timer date.
        lastDateTime = lastDateTime.AddHours(4d);

        // Registers only when the ready time falls on a different calendar day from the last
        // registered one, or none is stored. E.g. timers at 09:00 and 18:00 on one day give 13:00
        // and 22:00, so the second is skipped.
        if (LastFreeChestNotifyDate.Date != lastDateTime.Date || LastFreeChestNotifyDate == System.DateTime.MinValue)
        {
            LastFreeChestNotifyDate = lastDateTime;
            RegisterNotification(RidesNotificationType.FreeChest, lastDateTime, true);
        }
    }

    private void ResetAppBadgeIcon()
    {

    }
	
	private void RegisterLocalNotification(string notificationKey, string notificationId, string alertBody, System.DateTime fireDate, bool isRepeatEveryDay)
    {
        // Nothing is scheduled for an empty key, id or body, or while reminders are off; an
        // unknown type stops here because its key is empty.
        if (!string.IsNullOrEmpty(notificationKey) && !string.IsNullOrEmpty(notificationId) && !string.IsNullOrEmpty(alertBody) && IsNotificationsEnabled)
        {
            // Repeat every day
            var day = isRepeatEveryDay ? 14 : 1;
            // Copies already in the past are skipped but still move the date on, e.g. a fire time
            // three days ago leaves at most eleven of the fourteen copies.
            for (var i = 0; i < day; i++)
            {
                if (fireDate > System.DateTime.Now)
                {
                    LLNotificationManager.ScheduleLocalNotification(notificationKey, notificationId, LLNotificationSettings.IconFileName(), Application.productName, alertBody, fireDate);
                }
                
                fireDate = fireDate.AddDays(1d);
            }
        }
    }
	
    private void UnregisterLocalNotification(string notificationKey)
    {
        if(!string.IsNullOrEmpty(notificationKey))
        {
            LLNotificationManager.CancelAllLocalNotification(notificationKey);
        }
    }

    private void ClearAllNotification(RidesNotificationType type)
    {
        UnregisterLocalNotification(ChoseKeyString(type));
    }

    /// <summary>
    /// Unknown types map to an empty key, which both UnregisterLocalNotification and
    /// RegisterLocalNotification ignore.
    /// </summary>
    private string ChoseKeyString(RidesNotificationType type)
    {
        switch(type)
        {
            case RidesNotificationType.DailyGift :
                return DAILY_GIFT_NOTIFICATION_KEY;

            case RidesNotificationType.FreeChest :
                return FREE_CHEST_NOTIFICATION_KEY;

            default :
                return string.Empty;
        }
    }

    private string ChoseNotificationString(RidesNotificationType type)
    {
        switch(type)
        {
            case RidesNotificationType.DailyGift : 
                {
                    // Index read from prefs; it stays in range because IncreaseTextsNumbers wraps
                    // it.
                    var key = dailyGiftTexts[DailyGiftTextNumber];
                    return LocalisationManager.Instance.GetTextByKey(key);
                }

            case RidesNotificationType.FreeChest : 
                {
                    var key = freeChestTexts[FreeChestTextNumber];
                    return LocalisationManager.Instance.GetTextByKey(key);
                }

            default :
                return null;
        }
    }

    private void IncreaseTextsNumbers(RidesNotificationType type)
    {
        switch(type)
        {
            case RidesNotificationType.DailyGift:
                {
                    // Advances the rotation and wraps it, e.g. with four daily texts, index 3
                    // becomes 4 and is then reset to 0.
                    DailyGiftTextNumber += 1;

                    if (DailyGiftTextNumber >= dailyGiftTexts.Length)
                        DailyGiftTextNumber = 0;

                    break;
                }

            case RidesNotificationType.FreeChest:
                {
                    FreeChestTextNumber += 1;

                    if (FreeChestTextNumber >= freeChestTexts.Length)
                        FreeChestTextNumber = 0;

                    break;
                }
        }
    }

    private System.DateTime ChooseDate(System.DateTime nextNotificationTime)
    {
        // Hours before 10 become 10:00 on the same day, while hours 10 to 23 keep their hour and
        // minute. Seconds are always dropped, e.g. 07:45:30 becomes 10:00:00 and 15:30:20 becomes
        // 15:30:00.
        bool isSetTime = nextNotificationTime.Hour > MAX_NOTIFUCATION_HOUR || nextNotificationTime.Hour < MIN_NOTIFICATION_HOUR;

        int day = nextNotificationTime.Hour > MAX_NOTIFUCATION_HOUR ? nextNotificationTime.Day + 1 : nextNotificationTime.Day;
        int hour = isSetTime ? MIN_NOTIFICATION_HOUR : nextNotificationTime.Hour;
        int min = isSetTime ? 0 : nextNotificationTime.Minute;
        int sec = 0;

        return new System.DateTime(nextNotificationTime.Year, nextNotificationTime.Month, day, hour, min, sec);
    }
}
