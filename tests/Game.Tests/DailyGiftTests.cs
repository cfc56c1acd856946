/*
 * Checks the fifteen-day gift calendar and the daily gift and free chest reminders. Tests move the
 * saved gift or chest date, or shift the game clock with "gui + day", then read GiftManager,
 * ProgressManager and the notifications that LLNotificationManager has scheduled. The first test
 * uses three GameSessions on one prefs file to show when the calendar appears across restarts.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Xunit;

public class DailyGiftTests
{
	[Fact]
	public void ClaimingTodaysGiftPaysItAndTheNextOneIsDueADayLater()
	{
		string prefsFile;
		using (GameSession first = new GameSession())
		{
			prefsFile = first.PrefsFile;
			// The gift is due from the first launch, but the calendar waits for a played battle.
			Assert.Contains("screen: Menu", first.Run("show"));
			// Saved when this session quits, so the next start shows the calendar.
			ProgressManager.Instance.BattleCount = 1;
		}
		using (GameSession second = new GameSession(prefsFile))
		{
			Assert.Contains("currentRewardText: Day 1", second.Run("show"));
			string shown = second.Run("tap claimButton", "wait 2", "show");
			Assert.Contains("screen: Menu", shown);
			Assert.Contains("coins: 50", shown);
			// After the claim, the reminder is set for tomorrow's date.
			Assert.Contains("reminders: Daily gift ready x14, next " + DateTime.Today.AddDays(1).ToString("yyyy-MM-dd") + " ", shown);
			Assert.Equal(1, ProgressManager.Instance.LastGiftNumber);
			Assert.False(GiftManager.Instance.IsGiftAvailable);
			second.Run("gui + day");
			Assert.True(GiftManager.Instance.IsGiftAvailable);
		}
		using (GameSession third = new GameSession(prefsFile))
		{
			// A third start on the same day does not show the calendar again, because today's gift
			// is already claimed.
			Assert.Contains("screen: Menu", third.Run("show"));
		}
	}

	[Theory]
	[InlineData(0, 50, null, 1)]
	[InlineData(6, 0, GunType.Pirate, 7)]
	[InlineData(14, 400, null, 0)]
	public void AClaimGrantsTheDaysGiftAndMovesAlongTheFifteenDays(int day, int coins, GunType? gun, int nextDay)
	{
		using (GameSession session = new GameSession())
		{
			ProgressManager.Instance.LastGiftNumber = day;
			// Opens the gift calendar directly, without waiting for the start to offer it.
			ProposalManager.Instance.GetProposalPrefabWithType(ProposalType.None).OpenProposal();
			Assert.Contains("currentRewardText: Day " + (day + 1), session.Run("wait 2", "show"));
			Assert.Contains("coins: " + coins, session.Run("tap claimButton", "wait 2", "show"));
			// Day 15 (index 14) pays 400 coins and wraps back to 0; day 7 gives the Pirate gun and
			// no coins.
			Assert.Equal(nextDay, ProgressManager.Instance.LastGiftNumber);
			if (gun.HasValue)
			{
				Assert.Contains(gun.Value, ProgressManager.Instance.OpenedGuns);
			}
		}
	}

	[Theory]
	[InlineData(23, 0, false)]
	[InlineData(25, 0, true)]
	[InlineData(23, 1, true)]
	public void AGiftIsDueADayAfterTheLastClaimByTheShiftedClock(int hoursAgo, int daysShifted, bool isDue)
	{
		using (GameSession session = new GameSession())
		{
			// A gift is due 24 hours after the last claim: 23 hours ago is not yet due, 25 is due,
			// and 23 hours plus one shifted day is due.
			ProgressManager.Instance.LastGiftDate = DateTime.Now.AddHours(-hoursAgo);
			for (int i = 0; i < daysShifted; i++)
			{
				session.Run("gui + day");
			}
			Assert.Equal(isDue, GiftManager.Instance.IsGiftAvailable);
		}
	}

	[Theory]
	[InlineData(RidesNotificationType.DailyGift, "Daily gift ready", 3, 40, 0, 10, 0)]
	[InlineData(RidesNotificationType.DailyGift, "Daily gift ready", 15, 20, 45, 15, 20)]
	[InlineData(RidesNotificationType.FreeChest, "Free chest ready", 7, 59, 0, 10, 0)]
	[InlineData(RidesNotificationType.FreeChest, "Free chest ready", 23, 59, 30, 23, 59)]
	public void AReminderFiresWhenTheRewardIsDueMovedIntoTheDayWindow(RidesNotificationType type, string key, int hour, int minute, int second, int firesAtHour, int firesAtMinute)
	{
		using (GameSession session = new GameSession())
		{
			// The reward falls due tomorrow at the given time; the gift becomes due one day after
			// its last claim, and the chest four hours after its last open.
			DateTime due = DateTime.Today.AddDays(1).Add(new TimeSpan(hour, minute, second));
			if (type == RidesNotificationType.DailyGift)
			{
				ProgressManager.Instance.LastGiftDate = due.AddDays(-1);
			}
			else
			{
				ProgressManager.Instance.LastTimerChestDate = due.AddHours(-4);
			}
			NotificationManager.Instance.UpdateNotifications(type);
			// The earliest scheduled fire date is used, since more than one reminder can be
			// scheduled for a key. Times before 10:00 are moved to 10:00; later times keep the
			// hour and minute and drop the seconds, so 15:20:45 fires at 15:20.
			DateTime first = LLNotificationManager.Scheduled.Where(n => n.Key == key).Min(n => n.FireDate);
			Assert.Equal(DateTime.Today.AddDays(1).Add(new TimeSpan(firesAtHour, firesAtMinute, 0)), first);
		}
	}

	[Theory]
	[InlineData(RidesNotificationType.DailyGift, "Daily gift ready", 4)]
	[InlineData(RidesNotificationType.FreeChest, "Free chest ready", 3)]
	public void EachRescheduleTakesTheNextTextAndTheTextsComeRound(RidesNotificationType type, string key, int textsCount)
	{
		using (GameSession session = new GameSession())
		{
			List<string> texts = new List<string>();
			// Registers textsCount + 1 times. The first textsCount bodies must all differ, and the
			// last must come round to the first.
			for (int i = 0; i <= textsCount; i++)
			{
				NotificationManager.Instance.RegisterNotification(type, DateTime.Now.AddDays(2));
				// Single means each registration replaces the earlier notification with the same
				// key.
				texts.Add(LLNotificationManager.Scheduled.Single(n => n.Key == key).Body);
			}
			Assert.Equal(textsCount, texts.Take(textsCount).Distinct().Count());
			Assert.Equal(texts[0], texts[textsCount]);
		}
	}
}
