/*
 * Checks the leaderboard against a local LeaderboardServer, plus the server-clock cheat check. A
 * rival score is posted over HTTP, a round is played to set the player's best, and WaitForBoard
 * runs frames until both sort keys hold the player's entry. The board text is then reduced by Rows
 * to its label lines. GAME_SERVER_URL is set for the session and cleared in finally blocks.
 */
using System;
using System.Net.Http;
using System.Text;
using System.Threading;
using Xunit;

public class LeaderboardTests
{
	private const string SERVER_URL_VARIABLE = "GAME_SERVER_URL";

	[Fact]
	public void BoardRanksTheRoundsBestPerSortAndPinsTheOwnRow()
	{
		using (LeaderboardServer server = new LeaderboardServer())
		{
			server.Start();
			using (HttpClient client = new HttpClient())
			{
				// The rival posts into both the score and the level paths, so it appears under
				// each sort.
				string rival = "{\"userId\":\"rival\",\"nickname\":\"Rival\",\"value\":{\"Score\":1,\"GunType\":2,\"Level\":3},\"paths\":[\"score\",\"level\"]}";
				client.Send(new HttpRequestMessage(HttpMethod.Post, server.Url + "api/scores") { Content = new StringContent(rival, Encoding.UTF8, "application/json") }).EnsureSuccessStatusCode();
			}
			Environment.SetEnvironmentVariable(SERVER_URL_VARIABLE, server.Url);
			try
			{
				using (GameSession session = new GameSession(GameSession.SavedProgress(3, 0)))
				{
					// With the network the start offers the subscription first.
					session.Run("tap closeButton", "wait 2", "tap centralButton", "wait 2", "down fireButton", "wait 0.2", "up fireButton", "wait 0.5", "down fireButton", "wait 0.2", "up fireButton", "wait 20", "tap closeButton", "wait 2", "tap backgroundButton", "wait 2");
					int best = ProgressManager.Instance.BestScore;
					Assert.True(best > 1);
					WaitForBoard(session, best);

					string byScore = session.Run("tap leaderboardButton", "wait 2", "show");
					Assert.Contains("screen: LeaderBoard", byScore);
					// By score, the player ranks first above the rival's 1. The player's own row
					// is pinned again at the end, which is the trailing place 1 YOU.
					Assert.Contains("placeLabel: 1  nameLabel: YOU  scoreLabel: " + best + "  levelLabel: 0  placeLabel: 2  nameLabel: Rival  scoreLabel: 1  levelLabel: 3  placeLabel: 1  nameLabel: YOU", Rows(byScore));
					Assert.Equal("leaderboard_glock", Commands.FindActive<tk2dSprite>("gunSprite").CurrentSpriteName);
					Assert.False(ProgressManager.Instance.ShouldViewAlert);

					string byLevel = session.Run("tap sortLevelButton", "wait 1", "show");
					// By level, the rival's level 3 ranks above the player's 0, so the pinned row
					// shows place 2.
					Assert.Contains("placeLabel: 1  nameLabel: Rival  scoreLabel: 1  levelLabel: 3  placeLabel: 2  nameLabel: YOU  scoreLabel: " + best + "  levelLabel: 0  placeLabel: 2  nameLabel: YOU", Rows(byLevel));

					Assert.Contains("screen: Menu", session.Run("tap backButton", "wait 2", "show"));
				}
			}
			finally
			{
				Environment.SetEnvironmentVariable(SERVER_URL_VARIABLE, null);
			}
		}
	}

	[Theory]
	[InlineData(true, "screen: LeaderBoard", TimeState.Normal)]
	[InlineData(false, "popup: NoInternet", TimeState.Undefined)]
	public void LeaderboardButtonAndServerClockFollowTheSetting(bool withServer, string expected, TimeState timeState)
	{
		using (LeaderboardServer server = new LeaderboardServer())
		{
			server.Start();
			// A null variable leaves the game offline, which opens NoInternet and leaves the
			// server time Undefined.
			Environment.SetEnvironmentVariable(SERVER_URL_VARIABLE, withServer ? server.Url : null);
			try
			{
				using (GameSession session = new GameSession(GameSession.SavedProgress(3, 0)))
				{
					if (withServer)
					{
						session.Run("tap closeButton", "wait 2");
						WaitForBoard(session, 0);
					}
					Assert.Contains(expected, session.Run("tap leaderboardButton", "wait 2", "show"));
					Assert.Equal(timeState, ProgressManager.Instance.CurrentTimeState);
				}
			}
			finally
			{
				Environment.SetEnvironmentVariable(SERVER_URL_VARIABLE, null);
			}
		}
	}

	[Theory]
	[InlineData(5, TimeState.Normal)]
	[InlineData(6, TimeState.Cheated)]
	public void ClockAheadOfTheServerByMoreThanFiveMinutesIsCheated(int minutes, TimeState expected)
	{
		using (GameSession session = new GameSession(fadeSplash: false))
		{
			// The game clock may run up to 5 minutes ahead of the server; 6 minutes counts as
			// Cheated.
			ProgressManager.Instance.CheatedTime = TimeSpan.FromMinutes(minutes);
			Assert.Equal(expected, ProgressManager.Instance.CurrentTimeState);
		}
	}

	/// <summary>
	/// Runs frames until both sort paths hold the player's entry with the given best score.
	/// </summary>
	private static void WaitForBoard(GameSession session, int best)
	{
		HTTPRequestManager manager = HTTPRequestManager.Instance;
		DateTime end = DateTime.Now.AddSeconds(10);
		// Gives up after 10 seconds without failing; the assertions that follow then report the
		// missing rows.
		while (DateTime.Now < end && !(Loaded(manager, HTTPRequestManager.BY_SCORE_SORT_KEY, best) && Loaded(manager, HTTPRequestManager.BY_LEVEL_SORT_KEY, best)))
		{
			session.Run("wait 0.1");
			// Each pass runs 0.1 s of game frames and then briefly sleeps the test thread.
			Thread.Sleep(10);
		}
	}

	private static bool Loaded(HTTPRequestManager manager, string sortKey, int best)
	{
		LeaderboardInfo own;
		LeaderboardInfo[] top;
		// Loaded only when the player's own entry and the player's row in the top list both carry
		// this best score.
		return manager.PlayerLeaderboardInfos.TryGetValue(sortKey, out own) && own.value.Score == best
			&& manager.GlobalLeaderboardInfos.TryGetValue(sortKey, out top) && Array.Exists(top, entry => entry.userId == manager.UserId && entry.value.Score == best);
	}

	/// <summary>
	/// The leaderboard rows of a show, on one line.
	/// </summary>
	private static string Rows(string shown)
	{
		StringBuilder rows = new StringBuilder();
		foreach (string line in shown.Split('\n'))
		{
			// Keeps only the four leaderboard label kinds, in order, so rows can be matched as one
			// string.
			string label = line.Trim();
			if (label.StartsWith("placeLabel") || label.StartsWith("nameLabel") || label.StartsWith("scoreLabel") || label.StartsWith("levelLabel"))
			{
				rows.Append(label).Append("  ");
			}
		}
		return rows.ToString();
	}
}
