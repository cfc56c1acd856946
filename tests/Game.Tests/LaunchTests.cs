/*
 * Checks what a start restores and shows. Saved coins and best score reappear in the menu after a
 * restart. Menu buttons ignore taps until they have slid in. Each first launch flies the weapon
 * type it drew into LastRemoteSettingsValue.
 */
using Xunit;

public class LaunchTests
{
	[Fact]
	public void MenuOpensWithTheBestScoreAndCoinsSavedBefore()
	{
		string prefsFile;
		using (GameSession first = new GameSession())
		{
			prefsFile = first.PrefsFile;
			ProgressManager.Instance.AddCoins(250);
			ProgressManager.Instance.BestScore = 42;
		}
		using (GameSession second = new GameSession(prefsFile))
		{
			string shown = second.Run("show");
			Assert.Contains("state: Menu", shown);
			Assert.Contains("screen: Menu", shown);
			Assert.Contains("coins: 250", shown);
			Assert.Contains("bestScoreLabel: Best: 42", shown);
		}
	}

	[Fact]
	public void AHiddenMenuButtonTakesNoPressBeforeItsSlide()
	{
		using (GameSession session = new GameSession())
		{
			// The three taps come before the buttons slide in, so none of them opens a screen.
			Assert.Contains("screen: Menu", session.Run("tap chellengesButton", "tap achivementButton", "tap leaderboardButton", "wait 2", "show"));
		}
	}

	[Fact]
	public void EveryFirstLaunchFliesTheTypeItDrew()
	{
		for (int i = 0; i < 8; i++)
		{
			// Without the splash fade, the fly type is checked right after the first launch of a
			// fresh prefs file.
			using (GameSession session = new GameSession(fadeSplash: false))
			{
				session.Run("wait 0.2");
				Assert.Equal((WeaponFlyDifficultType)ProgressManager.Instance.LastRemoteSettingsValue, LevelManager.Instance.CurrentWeaponFlyDifficultType);
			}
		}
	}
}
