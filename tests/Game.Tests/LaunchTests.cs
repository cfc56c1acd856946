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
}
