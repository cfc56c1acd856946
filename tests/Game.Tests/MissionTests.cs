/*
 * Checks missions from both directions. Full runs are driven through menu commands: stars, reward
 * popups, retries and results. Direct calls start a mission with MissionManager.StartMission and
 * fire the game's static events through reflection with Raise, then read the mission's Progress.
 * Stars are saved per mission type, gun and level, and each new star raises MissionLevel by one.
 * Shots turns shot counts into fire-button command lines; Shoot raises the shot event directly
 * with a weapon angle.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using Xunit;

public class MissionTests
{
	[Fact]
	public void AShotsMissionPlayedToItsGoalPaysItsStarsOnceAndShowsThem()
	{
		using (GameSession session = new GameSession(GameSession.SavedProgress(5, 100)))
		{
			// missionButton 4 is the Glock's first mission, which asks for 3, 6 and 10 shots in
			// one flight.
			session.Run("tap chellengesButton", "wait 2", "tap missionButton 4", "wait 1");
			Assert.Contains("missionLabel: Make 3/6/10 shots in one flight", session.Run("show"));
			Assert.Contains("missionText: Make 3/6/10 shots in one flight", session.Run("tap playButton", "wait 1", "show"));
			// Three shots reach the first threshold, and the star is saved at once.
			Assert.Contains("progress: 3/10  stars: 1 (saved 1)", session.Run(Shots(3, "show")));

			// Seven more make 10, the third star, and the reward of 300 coins with a x5 offer.
			string reward = session.Run(Shots(7, "wait 3", "show"));
			Assert.Contains("popup: MissionReward", reward);
			Assert.Contains("rewardText: 300 coins", reward);
			Assert.Contains("xNLabel: x5", reward);
			Assert.Equal(300, ProposalManager.Instance.ShouldGetCoinsOnLevelReward);
			int coins = ProgressManager.Instance.Coins;

			// x1 takes the plain 300, clears the pending reward and moves on to the result.
			string result = session.Run("tap x1Button", "wait 3", "show");
			Assert.Contains("state: MissionCompleted", result);
			Assert.Contains("screen: ResultMission", result);
			Assert.Equal(coins + 300, ProgressManager.Instance.Coins);
			Assert.Equal(0, ProposalManager.Instance.ShouldGetCoinsOnLevelReward);
			Assert.Equal(3, MissionManager.Instance.LoadMissionStar(MissionType.Shots, GunType.Glock, 1));
			Assert.Equal(3, MissionManager.Instance.MissionLevel);
			Assert.True(IsLit("star3", 1));

			// The retry starts a fresh round; reaching the saved three stars again pays nothing.
			session.Run("tap retryButton");
			// Read before any wait, so the score must already be reset by the retry tap itself.
			Assert.Equal(0, LevelManager.Instance.CurrentLevel.Score);
			session.Run("wait 2");
			// Reaching 3 stars again adds nothing above the saved 3, so no popup appears and the
			// level stays 3.
			string again = session.Run(Shots(10, "wait 3", "show"));
			Assert.Contains("state: MissionCompleted", again);
			Assert.Contains("popup: None", again);
			Assert.Equal(0, ProposalManager.Instance.ShouldGetCoinsOnLevelReward);
			Assert.Equal(3, MissionManager.Instance.MissionLevel);

			session.Run("tap backgroundButton", "wait 2");
			// On the challenges screen, star 3 of the fourth mission is lit and the next mission
			// has no star yet.
			Assert.True(IsLit("star3", 4));
			Assert.False(IsLit("star1", 5));
			Assert.Contains("starsLabel: 3", session.Run("tap backButton", "wait 2", "show"));
		}
	}

	[Fact]
	public void AThreeStarRunWithNothingNewSettlesAsAResultAndItsRetryWaitsForATap()
	{
		using (GameSession session = new GameSession(GameSession.SavedProgress(5, 100)))
		{
			// Three stars are saved in advance, so the run earns nothing new.
			MissionManager.Instance.SaveMissionStar(3, MissionType.Shots, GunType.Glock, 1);
			session.Run(PlayGlockShots);
			Assert.Contains("state: MissionCompleted", session.Run(Shots(10, "wait 3", "show")));
			// The finished run still counts as a battle: 5 saved becomes 6.
			Assert.Equal(6, ProgressManager.Instance.BattleCount);
			Assert.True(ProgressManager.Instance.ShouldViewAlert);
			Assert.Contains("tapToStartLabel: Tap to start", session.Run("tap retryButton", "show"));
		}
	}

	[Fact]
	public void ClosingTheSecondChanceInAMissionPaysTheRunsNewStarsBeforeTheResult()
	{
		using (GameSession session = new GameSession(GameSession.SavedProgress(5, 100)))
		{
			session.Run(PlayGlockShots);
			// Three shots earn one star; the wait lets the weapon fall and offer the second
			// chance.
			Assert.Contains("popup: RetryByAD", session.Run(Shots(3, "wait 20", "show")));
			// Closing the second chance pays the one new star, 100 coins, before the result.
			string reward = session.Run("tap closeButton", "wait 2", "show");
			Assert.Contains("popup: MissionReward", reward);
			Assert.Contains("rewardText: 100 coins", reward);
			int coins = ProgressManager.Instance.Coins;
			Assert.Contains("screen: ResultMission", session.Run("tap x1Button", "wait 3", "show"));
			Assert.Equal(coins + 100, ProgressManager.Instance.Coins);
			Assert.Equal(6, ProgressManager.Instance.BattleCount);
		}
	}

	[Fact]
	public void BackOnTheMissionRewardClaimsItOnceAndGoesOnToTheResult()
	{
		using (GameSession session = new GameSession(GameSession.SavedProgress(5, 100)))
		{
			session.Run(PlayGlockShots);
			session.Run(Shots(10, "wait 3"));
			int coins = ProgressManager.Instance.Coins;
			// The first back claims the reward; the second finds no popup to claim again, so the
			// coins rise by 300 only once.
			string result = session.Run("back", "back", "wait 3", "show");
			Assert.Contains("state: MissionCompleted", result);
			Assert.Contains("popup: None", result);
			Assert.Equal(coins + 300, ProgressManager.Instance.Coins);
			Assert.Equal(0, ProposalManager.Instance.ShouldGetCoinsOnLevelReward);
		}
	}

	[Fact]
	public void AFallAfterTheSecondChanceDuringTheGoalsSlowMotionPaysTheRewardOnce()
	{
		using (GameSession session = new GameSession(GameSession.SavedProgress(5, 100)))
		{
			session.Run(PlayGlockShots);
			// Set to false so the bottom collision is treated as a fall rather than the first
			// touch.
			LevelManager.Instance.CurrentLevel.IsFirstWeaponCollision = false;
			Shoot(10, 270);
			// The fall arrives while the goal's slow motion is running; the reward is still
			// pending just once, at 300.
			Raise(typeof(BottomLimitCollider), "OnWeaponCollision");
			Assert.Contains("popup: MissionReward", session.Run("wait 5", "show"));
			Assert.Equal(300, ProposalManager.Instance.ShouldGetCoinsOnLevelReward);
		}
	}

	[Fact]
	public void AMissionOfALockedGunSendsThePlayerWhereTheGunIsGot()
	{
		using (GameSession session = new GameSession(GameSession.SavedProgress(5, 100)))
		{
			// missionButton 19 belongs to a gun the player has not opened.
			string shown = session.Run("tap chellengesButton", "wait 2", "tap missionButton 19", "wait 1", "show");
			Assert.Contains("popup: GetWeaponForMissionPopup", shown);
			shown = session.Run("tap getWeaponButton", "wait 2", "show");
			Assert.Contains("state: Menu", shown);
		}
	}

	[Fact]
	public void AMissionOfAnotherOpenGunStartsItsRoundWithThatGun()
	{
		using (GameSession session = new GameSession(GameSession.SavedProgress(5, 100)))
		{
			ProgressManager.Instance.AddNewGun(GunType.Colt);
			// missionButton 22 is a Colt mission; with the Colt opened, Play starts the round with
			// it.
			string shown = session.Run("tap chellengesButton", "wait 2", "tap missionButton 22", "wait 1", "tap playButton", "wait 2", "show");
			Assert.Contains("state: Game", shown);
			Assert.Contains("mission: PerfectShot Colt level 1", shown);
			Assert.Equal(GunType.Colt, LevelManager.Instance.CurrentLevel.CurrentWeapon.GunType);
		}
	}

	[Fact]
	public void AnUnclaimedMissionRewardIsOfferedInTheMenu()
	{
		using (GameSession session = new GameSession())
		{
			ProposalManager.Instance.ShouldGetCoinsOnLevelReward = 200;
			// A pending mission reward is offered in the menu through the X2Reward popup.
			ProposalManager.Instance.CheckLevelReward();
			string shown = session.Run("wait 1", "show");
			Assert.Contains("popup: X2Reward", shown);
			Assert.Contains("headerText: Mission reward", shown);
			Assert.Contains("rewardText: 200 coins", shown);
			Assert.Contains("multiplierText: 1000", shown);
		}
	}

	[Theory]
	[InlineData(2, 0)]
	[InlineData(3, 1)]
	[InlineData(9, 2)]
	[InlineData(10, 3)]
	public void StarsCountTheThresholdsReached(int progress, int stars)
	{
		using (new GameSession(fadeSplash: false))
		{
			// Shots thresholds are 3, 6 and 10: 2 gives 0 stars, 3 gives 1, 9 gives 2, 10 gives 3.
			Assert.Equal(stars, Start(MissionType.Shots, GunType.Glock).GetCurrentStarCount(progress));
		}
	}

	[Theory]
	[InlineData(0, 20, 1, 1)]
	[InlineData(1, 60, 3, 2)]
	[InlineData(2, 40, 2, 0)]
	public void OnlyStarsAboveTheSavedBestAreSavedAndAddedToTheLevel(int saved, int score, int savedAfter, int added)
	{
		using (new GameSession(fadeSplash: false))
		{
			MissionManager.Instance.SaveMissionStar(saved, MissionType.Score, GunType.Glock, 1);
			MissionManager.Instance.MissionLevel = 5;
			Start(MissionType.Score, GunType.Glock);
			Raise(typeof(Level), "OnScoreChange", score);
			Assert.Equal(savedAfter, MissionManager.Instance.LoadMissionStar(MissionType.Score, GunType.Glock, 1));
			Assert.Equal(5 + added, MissionManager.Instance.MissionLevel);
		}
	}

	[Fact]
	public void ProgressFreezesOnceCompleteAndARetryKeepsTheSavedStars()
	{
		using (new GameSession(fadeSplash: false))
		{
			MissionBase mission = Start(MissionType.Shots, GunType.Glock);
			List<int> obtained = new List<int>();
			Action<int> onStar = obtained.Add;
			MissionBase.OnStarObtaining += onStar;
			try
			{
				// Twelve shots raise each star once, and progress stops at the goal of 10.
				Shoot(12, 270);
				Assert.Equal(new[] { 1, 2, 3 }, obtained);
				Assert.Equal(10, mission.Progress);
				Assert.True(mission.IsMissionCompleted);

				// After a reset the count starts again, but the saved stars and level are not
				// lowered.
				MissionManager.Instance.ResetMission();
				Shoot(3, 270);
				Assert.Equal(3, mission.Progress);
				Assert.Equal(3, MissionManager.Instance.LoadMissionStar(MissionType.Shots, GunType.Glock, 1));
				Assert.Equal(3, MissionManager.Instance.MissionLevel);
			}
			finally
			{
				MissionBase.OnStarObtaining -= onStar;
			}
		}
	}

	[Theory]
	[InlineData(240, 0)]
	[InlineData(241, 1)]
	[InlineData(299, 1)]
	[InlineData(300, 0)]
	public void APerfectShotIsWithinThirtyDegreesOfUpright(float angle, int progress)
	{
		using (new GameSession(fadeSplash: false))
		{
			MissionBase mission = Start(MissionType.PerfectShot, GunType.Colt);
			Shoot(1, angle);
			Assert.Equal(progress, mission.Progress);
		}
	}

	[Fact]
	public void APerfectStreakEndsOnlyWhenTheFireButtonIsReleasedAndTheBestStreakCounts()
	{
		using (new GameSession(fadeSplash: false))
		{
			MissionBase mission = Start(MissionType.PerfectShotInSequence, GunType.Magnum44);
			Shoot(1, 270);
			// An off-angle shot does not end the streak, so the two perfect shots around it make
			// 2.
			Shoot(1, 200);
			Shoot(1, 270);
			Assert.Equal(2, mission.Progress);
			// Releasing the fire button ends the streak. The next streak reaches 3, and the best
			// one is kept.
			Raise(typeof(GameScreen), "OnFireButtonUp");
			Shoot(1, 270);
			Assert.Equal(2, mission.Progress);
			Shoot(2, 270);
			Assert.Equal(3, mission.Progress);
		}
	}

	[Fact]
	public void WithoutBoostersOnlyTheScoreSinceTheLastBoosterCountsUntilTheGoal()
	{
		using (new GameSession(fadeSplash: false))
		{
			MissionBase mission = Start(MissionType.NotBooster, GunType.Magnum44);
			// Progress is the score gained since the last booster. Score 15 then a booster then 20
			// gives 5; 50 gives 35; after the next booster, 51 gives 1, but the best of 35 stays.
			Raise(typeof(Level), "OnScoreChange", 15);
			Raise(typeof(SpeedUpBlock), "OnCollide");
			Raise(typeof(Level), "OnScoreChange", 20);
			Assert.Equal(5, mission.Progress);
			Raise(typeof(Level), "OnScoreChange", 50);
			Raise(typeof(SpeedUpBlock), "OnCollide");
			Raise(typeof(Level), "OnScoreChange", 51);
			Assert.Equal(35, mission.Progress);
		}
	}

	[Fact]
	public void ACloneSwitchNeverLowersTheBestStretch()
	{
		using (new GameSession(fadeSplash: false))
		{
			MissionBase mission = Start(MissionType.SwitchClone, GunType.Magnum44);
			Raise(typeof(Level), "OnScoreChange", 25);
			// The switch starts a new stretch: 35 is only 10 past it, so 25 stays; at 55 the
			// stretch is 30.
			Raise(typeof(Level), "OnSwitchClone");
			Raise(typeof(Level), "OnScoreChange", 35);
			Assert.Equal(25, mission.Progress);
			Raise(typeof(Level), "OnScoreChange", 55);
			Assert.Equal(30, mission.Progress);
		}
	}

	[Fact]
	public void OnlyShotsOfAnEmptyGunCount()
	{
		using (new GameSession(fadeSplash: false))
		{
			MissionBase mission = Start(MissionType.DefuseGunGlobal, GunType.AK47);
			// A shot with a bullet left does not count; the two shots with 0 bullets make 2.
			LevelManager.Instance.CurrentLevel.BulletsCount = 1;
			Shoot(1, 270);
			LevelManager.Instance.CurrentLevel.BulletsCount = 0;
			Shoot(2, 270);
			Assert.Equal(2, mission.Progress);
		}
	}

	[Fact]
	public void ATurnCountsOncePerPassThroughUpsideDownAfterBeingUpright()
	{
		using (GameSession session = new GameSession(fadeSplash: false))
		{
			MissionBase mission = Start(MissionType.RotateMission, GunType.Uzi);
			Transform weapon = LevelManager.Instance.CurrentLevel.CurrentWeapon.CachedTransform;
			// One turn counts only after the weapon has been upright (0) and then reaches 180. A
			// repeated 180, or one after 90, does not count again.
			foreach (float angle in new[] { 180f, 0f, 180f, 180f, 90f, 180f })
			{
				weapon.localEulerAngles = Vector3.forward * angle;
				// A short wait lets a frame run, so the mission reads each angle.
				session.Run("wait 0.02");
			}
			Assert.Equal(1, mission.Progress);
		}
	}

	[Fact]
	public void StarsAreSavedPerMissionGunAndLevelAndThePendingRunAsIntegers()
	{
		using (new GameSession(fadeSplash: false))
		{
			MissionManager manager = MissionManager.Instance;
			manager.SaveMissionStar(2, MissionType.Shots, GunType.Glock, 3);
			// Each star count is stored as an int under a key made of mission, gun and level
			// joined by semicolons.
			Assert.Equal(2, PlayerPrefs.GetInt("Shots;Glock;3"));
			Assert.Equal(0, manager.LoadMissionStar(MissionType.Shots, GunType.Colt, 3));

			manager.SaveOldMissionStar(1, MissionType.Shots, GunType.Colt, 2);
			// The pending run is stored as one string of four semicolon-separated integers and
			// read back into the ref arguments.
			Assert.Equal("1;12;2;2", PlayerPrefs.GetString("last_mission"));
			MissionType type = MissionType.None;
			GunType gun = GunType.None;
			int level = 0, stars = 0;
			Assert.True(manager.LoadOldMissionStar(ref type, ref gun, ref level, ref stars));
			Assert.Equal((MissionType.Shots, GunType.Colt, 2, 1), (type, gun, level, stars));

			manager.ClearMissionStar();
			type = MissionType.Coins;
			// With nothing pending, LoadOldMissionStar returns false and leaves the ref arguments
			// as they were.
			Assert.False(manager.LoadOldMissionStar(ref type, ref gun, ref level, ref stars));
			Assert.Equal(MissionType.Coins, type);
		}
	}

	/// <summary>
	/// From the menu to the first mission of the Glock, make shots in one flight, in play.
	/// </summary>
	private static readonly string[] PlayGlockShots = { "tap chellengesButton", "wait 2", "tap missionButton 4", "wait 1", "tap playButton", "wait 1" };

	/// <summary>
	/// Always starts level 1 of the mission and returns the instance MissionManager now holds.
	/// </summary>
	private static MissionBase Start(MissionType type, GunType gun)
	{
		MissionManager.Instance.StartMission(type, gun, 1);
		return MissionManager.Instance.CurrentMission;
	}

	/// <summary>
	/// Raises a game event the way its owner does.
	/// </summary>
	private static void Raise(Type owner, string name, params object[] args)
	{
		((Delegate)owner.GetField(name, BindingFlags.Static | BindingFlags.NonPublic).GetValue(null)).DynamicInvoke(args);
	}

	/// <summary>
	/// Each shot raises the weapon-shot event with the given angle, in degrees.
	/// </summary>
	private static void Shoot(int count, float angle)
	{
		for (int i = 0; i < count; i++)
		{
			Raise(typeof(WeaponBase), "OnWeaponShot", angle);
		}
	}

	/// <summary>
	/// Presses the fire button once per shot, then runs the given commands.
	/// </summary>
	private static string[] Shots(int count, params string[] then)
	{
		// Each shot holds the button for 0.06 s and then releases it for 0.44 s, half a second per
		// shot.
		List<string> lines = new List<string>();
		for (int i = 0; i < count; i++)
		{
			lines.AddRange(new[] { "down fireButton", "wait 0.06", "up fireButton", "wait 0.44" });
		}
		lines.AddRange(then);
		return lines.ToArray();
	}

	/// <summary>
	/// Lit means the sprite's colour exactly equals this gold; any other colour counts as unlit.
	/// </summary>
	private static bool IsLit(string star, int number)
	{
		return Commands.FindActive<tk2dSprite>(star, number).color == new Color(1f, 0.8f, 0.2f, 1f);
	}
}
