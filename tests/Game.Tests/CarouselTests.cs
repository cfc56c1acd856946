/*
 * Checks on the main menu's gun carousel: buying with coins, opening a gun with videos, store
 * purchases and invites, choosing the centred item, and saving opened guns. Tests that need the
 * network go through Online, which starts a local LeaderboardServer, points GAME_SERVER_URL at it,
 * closes the offer an online start opens, and clears the variable afterwards. Restart tests share
 * one PrefsFile between two GameSessions so that saved state can be read back.
 */
using System;
using UnityEngine;
using Xunit;

public class CarouselTests
{
	// Carousel order (1-based, as "tap uiItem K" counts): 1 Glock, 2 Magnum44 (free), 3 Colt (300 coins),
	// 4 Uzi (3 videos), 6 Thompson (invites), 13 PremiumAK47 (store).

	[Fact]
	public void CoinsGunIsBoughtThenChosenAndStartsTheRound()
	{
		using (GameSession session = new GameSession())
		{
			ProgressManager.Instance.AddCoins(500);
			// The Colt costs 300, so 500 coins drop to 200, and the same central button then reads
			// Play.
			string shown = session.Run("tap uiItem 3", "wait 1", "tap centralButton", "wait 1", "show");
			Assert.Contains("coins: 200", shown);
			Assert.Contains("centralText: Play", shown);
			Assert.Contains(GunType.Colt, ProgressManager.Instance.OpenedGuns);
			Assert.Equal(GunType.Colt, ProgressManager.Instance.LastChoosenGunType);

			session.Run("tap centralButton", "wait 2");
			WeaponBase weapon = LevelManager.Instance.CurrentLevel.CurrentWeapon;
			Assert.Equal(GameState.Game, GameManager.Instance.CurrentGameState);
			// A tutorial round can swap the weapon, so the gun the player chose is read from
			// OriginalType in that case.
			Assert.Equal(GunType.Colt, weapon.IsTutorial ? weapon.OriginalType : weapon.GunType);
		}
	}

	[Fact]
	public void TooFewCoinsOpenTheBankInsteadOfBuying()
	{
		using (GameSession session = new GameSession())
		{
			// One coin short of the 300 price, so the tap goes to the bank and nothing is spent.
			ProgressManager.Instance.AddCoins(299);
			string shown = session.Run("tap uiItem 3", "wait 1", "tap centralButton", "wait 2", "show");
			Assert.Contains("screen: Bank", shown);
			Assert.Contains("coins: 299", shown);
			Assert.DoesNotContain(GunType.Colt, ProgressManager.Instance.OpenedGuns);
		}
	}

	[Fact]
	public void AdGunOpensAfterTheNeededVideos()
	{
		using (GameSession session = new GameSession())
		{
			// Three central taps watch the three videos the Uzi needs; after the third, the gun
			// opens and is chosen.
			string shown = session.Run("tap uiItem 4", "wait 1", "tap centralButton", "wait 1", "tap centralButton", "wait 1", "tap centralButton", "wait 1", "show");
			Assert.Contains("centralText: Play", shown);
			Assert.Contains(GunType.Uzi, ProgressManager.Instance.OpenedGuns);
			Assert.Equal(GunType.Uzi, ProgressManager.Instance.LastChoosenGunType);
		}
	}

	[Fact]
	public void RemainingVideosCountSurvivesARestart()
	{
		string prefsFile;
		using (GameSession first = new GameSession())
		{
			prefsFile = first.PrefsFile;
			Assert.Contains("centralText: 3", first.Run("tap uiItem 4", "wait 1", "show"));
			first.Run("tap centralButton", "wait 1");
		}
		using (GameSession second = new GameSession(prefsFile))
		{
			// One video watched in the first session leaves 2 of 3 after the restart, and the gun
			// is still locked.
			Assert.Contains("centralText: 2", second.Run("tap uiItem 4", "wait 1", "show"));
			Assert.DoesNotContain(GunType.Uzi, ProgressManager.Instance.OpenedGuns);
		}
	}

	[Fact]
	public void PremiumGunStaysLockedWhileTheStoreAnswersUnpaid()
	{
		Online(session =>
		{
			string shown = session.Run("tap uiItem 13", "wait 1", "tap centralButton", "wait 1", "show");
			Assert.Contains("popup: None", shown);
			Assert.Contains("inappLabel: 0.99$", shown);
			Assert.DoesNotContain(GunType.PremiumAK47, ProgressManager.Instance.OpenedGuns);

			// Paid answers are switched on just for this one tap and then turned back off.
			LLStoreManager.AnswerPaid = true;
			session.Run("tap centralButton", "wait 1");
			LLStoreManager.AnswerPaid = false;
			Assert.Contains(GunType.PremiumAK47, ProgressManager.Instance.OpenedGuns);
		});
	}

	[Fact]
	public void FifthSentInviteGrantsTheInviteGun()
	{
		Online(session =>
		{
			session.Run("tap uiItem 6", "wait 1", "tap centralButton", "wait 1");
			// Four sends count 4 of 5, and the gun is still locked until the fifth send.
			Assert.Contains("inviteCountsLabel: Friends invited: 4/5", session.Run("tap sendButton", "tap sendButton", "tap sendButton", "tap sendButton", "show"));
			Assert.DoesNotContain(GunType.Thompson, ProgressManager.Instance.OpenedGuns);

			string shown = session.Run("tap sendButton", "wait 1", "show");
			Assert.Contains("popup: None", shown);
			Assert.Contains("centralText: Play", shown);
			Assert.Contains(GunType.Thompson, ProgressManager.Instance.OpenedGuns);
			Assert.True(ProgressManager.Instance.IsInviteGiftWasGiven);
		});
	}

	[Fact]
	public void InviteWithoutNetworkShowsNoInternetAndCountsNothing()
	{
		using (GameSession session = new GameSession())
		{
			// Without Online the server address is not set, so the send fails and the invite count
			// stays 0.
			string shown = session.Run("tap uiItem 6", "wait 1", "tap centralButton", "wait 1", "tap sendButton", "wait 1", "show");
			Assert.Contains("popup: NoInternet", shown);
			Assert.Equal(0, ProgressManager.Instance.InviteCount);
		}
	}

	/// <summary>
	/// Items sit 220 apart (110 points at retina 2); the nearest one to the centre becomes current.
	/// </summary>
	[Theory]
	[InlineData(0f, "GLOCK")]
	[InlineData(111f, "MAGNUM .44")]
	[InlineData(2640f, "GOLDEN AK-47")]
	public void CurrentGunIsTheItemNearestTheCentre(float offset, string name)
	{
		using (GameSession session = new GameSession())
		{
			tk2dUIScrollView scrollView = Commands.FindActive<tk2dUIScrollView>("ScrollView");
			// Value is a fraction of contentLength, so a point offset is divided by it. 111 lies
			// just past half of the 220 spacing, so item 2 is nearest; 2640 is 12 spacings, which
			// is item 13.
			scrollView.Value = offset / scrollView.contentLength;
			Assert.Contains("premiumWeaponName: " + name, session.Run("show"));
		}
	}

	[Fact]
	public void OpenedGunsAreSavedOnceEachAndSurviveARestart()
	{
		string prefsFile;
		using (GameSession first = new GameSession())
		{
			prefsFile = first.PrefsFile;
			first.Run("tap uiItem 2", "wait 1", "tap uiItem 1", "wait 1");
			// Adding an already opened gun again does not add a second entry, so the saved list
			// keeps just two entries.
			ProgressManager.Instance.AddNewGun(GunType.Magnum44);
			// Opened guns are saved as one semicolon-separated string of enum numbers, in the
			// order they were opened.
			Assert.Equal("1;9", CustomPlayerPrefs.GetString("open_tanks"));
		}
		using (GameSession second = new GameSession(prefsFile))
		{
			Assert.Equal(new[] { GunType.Glock, GunType.Magnum44 }, ProgressManager.Instance.OpenedGuns);
		}
	}

	/// <summary>
	/// Runs the body in a fresh game that reaches the local server (its first-launch subscription offer
	/// closed), then takes the network away again.
	/// </summary>
	private static void Online(Action<GameSession> body)
	{
		using (LeaderboardServer server = new LeaderboardServer())
		{
			server.Start();
			// The variable is read while the session starts, so it has to be set before the
			// GameSession is created.
			Environment.SetEnvironmentVariable("GAME_SERVER_URL", server.Url);
			try
			{
				using (GameSession session = new GameSession())
				{
					session.Run("back", "wait 1");
					body(session);
				}
			}
			finally
			{
				// Cleared rather than restored, so later sessions start offline.
				Environment.SetEnvironmentVariable("GAME_SERVER_URL", null);
			}
		}
	}
}
