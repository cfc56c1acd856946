/*
 * Drives a GameSession with scripted commands such as tap, wait, down, up and show. It then checks
 * the achievements screen's progress bars, sprites and popup text, and the progress that
 * ProgressManager computes. Each test reads ProgressManager.Instance while its own session is
 * open. The days-in-row test needs its two sessions in order: the first writes the last entry day,
 * and the second reopens the same prefs file.
 */
using System;
using Xunit;

public class AchievementTests
{
	/// <summary>
	/// Grid places: the three Score tiers come first, then the one OpenSpecialGuns tile, then the
	/// Bullets tiers (10, 50, 200).
	/// </summary>
	private const int FIRST_SCORE_SLOT = 1;
	/// <summary>
	/// Score takes slots 1 to 3 and OpenSpecialGuns takes slot 4, so Bullets starts at 1 + 3 + 1 =
	/// 5 and runs to slot 7.
	/// </summary>
	private const int FIRST_BULLETS_SLOT = 5;

	[Fact]
	public void ScreenShowsTheShotsOfTheRoundAndTheirPopup()
	{
		using (GameSession session = new GameSession(GameSession.SavedProgress(3, 0)))
		{
			// The round has two presses of fireButton, which the popup below counts as 2 shots,
			// before the session returns to the menu.
			session.Run("tap centralButton", "wait 2", "down fireButton", "wait 0.2", "up fireButton", "wait 0.5", "down fireButton", "wait 0.2", "up fireButton", "wait 20", "tap closeButton", "wait 2", "tap backgroundButton", "wait 2");

			Assert.Contains("screen: Achivements", session.Run("tap achivementButton", "wait 2", "show"));
			Assert.False(ProgressManager.Instance.ShouldViewAlertOnAchievementButton);
			// 2 shots of the 10-shot tier fill 0.2, while the 50 and 200 tiers stay at 0 rather
			// than at 2/50 and 2/200.
			Assert.Equal(new[] { 0.2f, 0f, 0f }, new[] { Fill(FIRST_BULLETS_SLOT), Fill(FIRST_BULLETS_SLOT + 1), Fill(FIRST_BULLETS_SLOT + 2) });
			Assert.Equal("achievement_bullets_gray", Sprite(FIRST_BULLETS_SLOT));

			string popup = session.Run("tap achievementButton " + FIRST_BULLETS_SLOT, "wait 2", "show");
			Assert.Contains("popup: Achievement", popup);
			Assert.Contains("infoLabel: Fire shots 2 / 10", popup);

			Assert.Contains("popup: None", session.Run("tap closeButton", "wait 2", "show"));
			Assert.Contains("screen: Menu", session.Run("tap backButton", "wait 2", "show"));
		}
	}

	/// <summary>
	/// A best score of 95 of 100 is expected to fill 0.9 with the gray sprite, while its popup
	/// still shows the exact 95 / 100. A score of 150 shows as 100 / 100 with a full bar.
	/// </summary>
	[Theory]
	[InlineData(95, 0.9f, "achievement_score_gray", "95 / 100")]
	[InlineData(100, 1f, "achievement_score", "100 / 100")]
	[InlineData(150, 1f, "achievement_score", "100 / 100")]
	public void OnlyAFinishedAchievementShowsFull(int bestScore, float fill, string sprite, string popupProgress)
	{
		using (GameSession session = new GameSession(GameSession.SavedProgress(3, 0)))
		{
			// The score is set before the screen is opened.
			ProgressManager.Instance.BestScore = bestScore;
			session.Run("tap achivementButton", "wait 2");
			Assert.Equal(fill, Fill(FIRST_SCORE_SLOT));
			Assert.Equal(sprite, Sprite(FIRST_SCORE_SLOT));
			Assert.Contains("infoLabel: Reach the score " + popupProgress, session.Run("tap achievementButton " + FIRST_SCORE_SLOT, "wait 2", "show"));
		}
	}

	/// <summary>
	/// The columns are the type, whether Uzi is opened, the ad views counted for Uzi and the
	/// invites, then the expected current and needed values. For GetGunFromAd, two views give 2 of
	/// 3, while opening the gun with no views gives 3 of 3.
	/// </summary>
	[Theory]
	[InlineData(AchivementType.OpenSpecialGuns, true, 0, 0, 1, 5)]
	[InlineData(AchivementType.UnlockAll, true, 0, 0, 2, 12)]
	[InlineData(AchivementType.GetGunFromAd, false, 2, 0, 2, 3)]
	[InlineData(AchivementType.GetGunFromAd, true, 0, 0, 3, 3)]
	[InlineData(AchivementType.ShareGame, false, 0, 1, 1, 1)]
	public void ProgressCountsTheGunsVideosAndInvitesOfItsType(AchivementType type, bool openVideoGun, int videos, int invites, int current, int need)
	{
		using (GameSession session = new GameSession(fadeSplash: false))
		{
			session.Run("wait 0.1");
			ProgressManager progress = ProgressManager.Instance;
			for (int i = 0; i < videos; i++)
			{
				progress.AddViewADCountForGunType(GunType.Uzi);
			}
			if (openVideoGun)
			{
				progress.AddNewGun(GunType.Uzi);
			}
			progress.InviteCount = invites;

			AchievementProgress result = progress.AchivementProgressByType(type, 3);
			Assert.Equal(new[] { current, need }, new[] { result.CurrentValue, result.NeedValue });
		}
	}

	/// <summary>
	/// The first session dates the last entry daysAway days back with a run of 2. Coming back after
	/// 1 day gives 3, and after 2 days the run restarts at 0.
	/// </summary>
	[Theory]
	[InlineData(1, 3)]
	[InlineData(2, 0)]
	public void DaysInRowGrowOnTheNextDayAndRestartAfterAGap(int daysAway, int daysInRow)
	{
		string prefsFile;
		using (GameSession first = new GameSession(fadeSplash: false))
		{
			prefsFile = first.PrefsFile;
			ProgressManager.Instance.LastEntryDay = DateTime.Now.AddDays(-daysAway);
			ProgressManager.Instance.CurrentDaysInRowCount = 2;
		}
		using (GameSession second = new GameSession(prefsFile))
		{
			// This is checked right after construction, so the run must already be updated once
			// the second session is built.
			Assert.Equal(daysInRow, ProgressManager.Instance.CurrentDaysInRowCount);
			Assert.Equal(daysInRow, ProgressManager.Instance.AchivementProgressByType(AchivementType.DaysInRow, 3).CurrentValue);
		}
	}

	private static float Fill(int slot)
	{
		return Commands.FindActive<tk2dProgressBar>("progressBar", slot).fillAmount;
	}

	private static string Sprite(int slot)
	{
		return Commands.FindActive<tk2dSprite>("achievementSprite", slot).CurrentSpriteName;
	}
}
