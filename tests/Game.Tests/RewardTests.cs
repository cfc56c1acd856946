/*
 * Drives a GameSession with text commands ("tap", "down", "up", "wait", "show") and checks rewards
 * through the printed screen text and the singleton managers. It covers the timer chest, the video
 * that skips its wait, the subscription case, the reward for time away, the interstitial and the
 * rate popup. CloseFor moves a throwaway session's clock back by TimeSpanOffset and returns its
 * prefs file, which the time-away tests pass to a new session. PlayRound plays one full match and
 * returns to the menu.
 */
using System;
using Xunit;

public class RewardTests
{
	[Fact]
	public void AnAvailableChestPaysItsCoinsAndRestartsTheFourHours()
	{
		using (GameSession session = new GameSession())
		{
			Assert.Contains("timer: Bonus available!", session.Run("show"));
			// Claiming the chest restarts a four-hour countdown; matching only "03 : 59 : 5" lets
			// the last seconds digit vary while the waits pass.
			string shown = session.Run("tap proposalButton", "wait 2", "tap skipButton", "wait 2", "show");
			Assert.Contains("popup: FreeChest", shown);
			Assert.Contains("coins: 100", shown);
			Assert.Contains("timerLabel: 03 : 59 : 5", shown);
			// One claim has been made, so the counter reads 1.
			Assert.Equal(1, ProgressManager.Instance.LastTimerChestNumber);
		}
	}

	[Fact]
	public void AVideoSkipsTheWaitOnceUntilAChestIsClaimedNormally()
	{
		using (GameSession session = new GameSession())
		{
			session.Run("tap proposalButton", "wait 2", "tap skipButton", "wait 2");
			// Before its time the button plays the video instead of paying.
			string shown = session.Run("tap skipButton", "wait 1", "show");
			// The video tap pays nothing yet: coins stay at 100, but the label now offers the
			// bonus.
			Assert.Contains("coins: 100", shown);
			Assert.Contains("timerLabel: Bonus available!", shown);
			// The next tap pays another 100 coins, making 200, and uses up the ad chest, so the
			// tap after it shows the countdown again.
			Assert.Contains("coins: 200", session.Run("tap skipButton", "wait 2", "show"));
			Assert.False(ProposalManager.Instance.IsAdChestAvailable);
			Assert.Contains("timerLabel: 03 : 59 : 5", session.Run("tap skipButton", "wait 1", "show"));
		}
	}

	[Fact]
	public void WithASubscriptionTheChestCannotBeSkipped()
	{
		using (GameSession session = new GameSession())
		{
			// A subscription starting now and ending seven days later.
			SubscriptionManager.Instance.SetSubscription(new SubscriptionResult { purchaseDate = DateTime.Now, expirationDate = DateTime.Now.AddDays(7) });
			session.Run("tap proposalButton", "wait 2", "tap skipButton", "wait 2");
			Assert.Contains("timerLabel: 03 : 59 : 5", session.Run("tap skipButton", "wait 1", "show"));
		}
	}

	[Theory]
	[InlineData("x1Button", 150)]
	[InlineData("x2Button", 1500)]
	public void AfterALongCloseTheRewardPopupPaysOnceOrTimesTheMultiplier(string button, int coins)
	{
		// Two days away; the popup offers 150 coins, the same as the 3000-minute case below.
		string prefsFile = CloseFor(TimeSpan.FromDays(2));
		using (GameSession session = new GameSession(prefsFile))
		{
			Assert.Contains("rewardText: 150 coins", session.Run("show"));
			string shown = session.Run("tap " + button, "wait 3", "show");
			Assert.Contains("popup: None", shown);
			// x1Button pays the offered 150, and x2Button pays 1500, ten times that.
			Assert.Contains("coins: " + coins, shown);
			Assert.False(ProposalManager.Instance.IsNonActiveRewardAvailable);
		}
	}

	[Theory]
	[InlineData(10, 0)]
	[InlineData(30, 30)]
	[InlineData(600, 80)]
	[InlineData(3000, 150)]
	public void TheTimeAwayRewardGrowsWithTheMinutesAndRoundsToFive(int minutes, int coins)
	{
		using (GameSession session = new GameSession(CloseFor(TimeSpan.FromMinutes(minutes)), false))
		{
			// Traced cases: 10 minutes give 0, 30 give 30, 600 give 80 and 3000 give 150.
			Assert.Equal(coins, ProposalManager.Instance.ShouldGetCoinsOnNotActiveReward);
		}
	}

	[Theory]
	[InlineData(0, "Bonus available!")]
	[InlineData(3909, "01 : 05 : 09")]
	public void TheChestCountdownReadsHoursMinutesAndSeconds(int seconds, string text)
	{
		using (GameSession session = new GameSession(null, false))
		{
			// 3909 seconds is 1 h 5 min 9 s, giving "01 : 05 : 09"; a zero span reads "Bonus
			// available!".
			Assert.Equal(text, ProposalManager.Instance.GetProposalTimeString(TimeSpan.FromSeconds(seconds)));
		}
	}

	[Theory]
	[InlineData(3, 30, true)]
	[InlineData(3, 10, false)]
	[InlineData(2, 30, false)]
	public void AnInterstitialFollowsAMatchOnlyAfterTwentyFiveSecondsAndThreeBattles(int battles, int secondsSinceLast, bool isShown)
	{
		using (GameSession session = new GameSession())
		{
			// The match played here counts as one more battle.
			ProgressManager.Instance.BattleCount = battles;
			DateTime last = DateTime.Now.AddSeconds(-secondsSinceLast);
			ProposalManager.Instance.LastInterstisial = last;
			PlayRound(session);
			// A shown interstitial overwrites LastInterstisial, so a changed value means it ran: 3
			// battles and 30 s show it, 10 s or 2 battles do not.
			Assert.Equal(isShown, ProposalManager.Instance.LastInterstisial != last);
		}
	}

	[Fact]
	public void TheRatePopupComesAfterTheSecondMatchAndRatingMarksTheGameRated()
	{
		using (GameSession session = new GameSession())
		{
			ProgressManager.Instance.BattleCount = 1;
			ProgressManager.Instance.BestScore = 150;
			PlayRound(session);
			// One round played here is not enough for the rate popup; the second one opens RateUS.
			Assert.Contains("popup: None", session.Run("show"));
			PlayRound(session);
			Assert.Contains("popup: RateUS", session.Run("show"));
			session.Run("tap rateButton", "wait 2");
			Assert.True(ProgressManager.Instance.IsGameEstimate);
		}
	}

	private static string CloseFor(TimeSpan away)
	{
		using (GameSession first = new GameSession(null, false))
		{
			// The offset moves this session's clock back by the time away; its prefs file is
			// returned once the session is disposed.
			ProposalManager.Instance.TimeSpanOffset = -away;
			return first.PrefsFile;
		}
	}

	private static void PlayRound(GameSession session)
	{
		// Fire is held for 0.2 s and the gun falls during the 20 s wait; closeButton leaves the
		// retry popup for Result and backgroundButton goes back to the menu.
		session.Run("tap centralButton", "wait 2", "down fireButton", "wait 0.2", "up fireButton", "wait 20", "tap closeButton", "wait 2", "tap backgroundButton", "wait 2");
	}
}
