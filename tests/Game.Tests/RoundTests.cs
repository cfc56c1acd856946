/*
 * Plays rounds through a GameSession: the carousel's centralButton starts a match, fireButton
 * shoots, and the gun's fall ends it in the retry-by-ad popup, then Result, then Menu. The tests
 * read Level, LevelManager, ProgressManager and GameManager to check score, bullets, best score
 * and game state. Fly polls the game state in half-second steps until it leaves Game. PlaceGun
 * moves the gun to a set height above its start and steps the game briefly so the score updates.
 * PastTutorial starts a session from SavedProgress(0, 0).
 */
using UnityEngine;
using Xunit;

public class RoundTests
{
	[Fact]
	public void RoundPlaysFromTheCarouselToTheResultAndSavesTheBest()
	{
		using (GameSession session = new GameSession())
		{
			Level level = LevelManager.Instance.CurrentLevel;
			// Holding fire for 3 s shoots several times, raising the score and using up bullets.
			string shown = session.Run("tap centralButton", "wait 2", "down fireButton", "wait 3", "up fireButton", "show");
			Assert.Equal(GameMode.Infinity, LevelManager.Instance.CurrentGameMode);
			Assert.True(level.Score > 0);
			Assert.True(level.BulletsCount < level.CurrentWeapon.StartBulletsCount);
			Assert.Contains("scoreLabel: " + level.Score, shown);
			Assert.Contains("bulletsCountLabel: " + level.BulletsCount, shown);

			// The first fall of a round ends in RetryByAD, not in Result.
			Assert.Equal(GameState.RetryByAD, Fly(session));
			Assert.Contains("popup: RetryByAD", session.Run("wait 2", "show"));
			// The score is kept before closing so the Result screen, best score and last score can
			// be checked against it.
			int score = level.Score;
			shown = session.Run("tap closeButton", "wait 2", "show");
			Assert.Contains("screen: Result", shown);
			Assert.Contains("currentScoreLabel: " + score, shown);

			shown = session.Run("tap backgroundButton", "wait 2", "show");
			Assert.Contains("screen: Menu", shown);
			Assert.Contains("bestScoreLabel: Best: " + score, shown);
			Assert.Equal(score, ProgressManager.Instance.BestScore);
			Assert.Equal(score, ProgressManager.Instance.LastScore);
			// A fresh session has played one battle after this round.
			Assert.Equal(1, ProgressManager.Instance.BattleCount);

			shown = session.Run("tap centralButton", "wait 2", "show");
			// A new round resets the score to 0 and refills the clip to the weapon's start count.
			Assert.Contains("scoreLabel: 0", shown);
			Assert.Contains("bulletsCountLabel: " + level.CurrentWeapon.StartBulletsCount, shown);
		}
	}

	[Fact]
	public void ContinuedRoundGetsAFullClipAndItsNextFallEndsIt()
	{
		using (GameSession session = PastTutorial())
		{
			session.Run("tap centralButton", "wait 2");
			// Held fire on the easy difficulty can keep the gun up for a long time.
			LevelManager.Instance.CurrentWeaponFlyDifficultType = WeaponFlyDifficultType.Hard;
			session.Run("down fireButton");
			Assert.Equal(GameState.RetryByAD, Fly(session));

			// Continuing after the retry popup returns to Game with a full clip of 10 and waits
			// for a tap to start.
			string shown = session.Run("wait 2", "up fireButton", "tap continueButton", "wait 2", "show");
			Assert.Contains("state: Game", shown);
			Assert.Contains("bulletsCountLabel: 10", shown);
			Assert.Contains("tapToStartLabel: Tap to start", shown);

			session.Run("tap fireButton");
			// A continued round gets no second retry; its next fall goes straight to Result.
			Assert.Equal(GameState.Result, Fly(session));
		}
	}

	[Fact]
	public void AShotPressedUnderThePausePopupDoesNotFire()
	{
		using (GameSession session = new GameSession(GameSession.SavedProgress(1, 0)))
		{
			Assert.Contains("popup: Pause", session.Run("tap centralButton", "wait 2", "tap buttonMenu", "wait 2", "show"));
			Level level = LevelManager.Instance.CurrentLevel;
			int bullets = level.BulletsCount;
			// Firing while the Pause popup is open must leave the bullet count unchanged.
			session.Run("down fireButton", "wait 0.5", "up fireButton");
			Assert.Equal(bullets, level.BulletsCount);
		}
	}

	/// <summary>
	/// Glock, on the easy difficulty: top -80, down 250 x 2, sides 200; the z angle 180 is muzzle down.
	/// </summary>
	[Theory]
	[InlineData(30, 100, -69.28)]
	[InlineData(120, 173.21, 250)]
	[InlineData(210, -100, 433.01)]
	[InlineData(300, -173.21, -40)]
	public void ShotPushesTheGunByTheQuadrantOfItsAngle(float angle, double right, double up)
	{
		using (GameSession session = PastTutorial())
		{
			session.Run("tap centralButton", "wait 2");
			LevelManager.Instance.CurrentWeaponFlyDifficultType = WeaponFlyDifficultType.Easy;
			WeaponBase weapon = LevelManager.Instance.CurrentLevel.CurrentWeapon;
			// The gun is stopped first so the velocity read afterwards comes from the shot alone.
			weapon.CachedRigidbody.velocity = Vector2.zero;
			weapon.CachedTransform.localEulerAngles = Vector3.forward * angle;

			session.Run("down fireButton");
			// One fixed physics step of gravity is applied along with the push, so it is added to
			// the expected upward speed.
			float fall = Physics2D.gravity.y * weapon.CachedRigidbody.gravityScale * Time.fixedDeltaTime;
			// At 30°, 200 × sin 30 = 100 right and −80 × cos 30 = −69.28 up; at 120° the cosine is
			// negative and the factor is 500, giving 250 up.
			Assert.Equal(right, weapon.CachedRigidbody.velocity.x, 0.1);
			Assert.Equal(up + fall, weapon.CachedRigidbody.velocity.y, 0.1);
		}
	}

	[Theory]
	[InlineData(2990, 5)]
	[InlineData(3010, 6)]
	public void ScoreIsTheHeightInWholeDividersAndNeverFalls(float height, int score)
	{
		using (GameSession session = PastTutorial())
		{
			session.Run("tap centralButton", "wait 1");
			Level level = LevelManager.Instance.CurrentLevel;
			PlaceGun(session, level.CurrentWeapon, height);
			// 2990 and 3010 fall on either side of a whole-divider step, so the score is 5 and
			// then 6.
			Assert.Equal(score, level.Score);

			// Dropping the gun 1000 lower must keep the score it already reached.
			PlaceGun(session, level.CurrentWeapon, height - 1000);
			Assert.Contains("scoreLabel: " + score, session.Run("show"));
			Assert.Equal(score, level.Score);
		}
	}

	[Fact]
	public void BulletBlockRefillsTheClipToTheStartCount()
	{
		using (GameSession session = PastTutorial())
		{
			session.Run("tap centralButton", "wait 1", "down fireButton", "wait 0.1", "up fireButton");
			Level level = LevelManager.Instance.CurrentLevel;
			// One short press fires one shot, taking the clip from 10 to 9.
			Assert.Equal(9, level.BulletsCount);

			LevelComponent prefab = LevelComponentsDataManager.Instance.GetLevelComponentByType(LevelComponentType.Bullet);
			// A bullet block is cloned onto the gun, and the 0.02 s wait lets the pickup refill
			// the clip to 10.
			ObjectPoolHelper.Clone(prefab.gameObject).transform.position = level.CurrentWeapon.CachedTransform.position;
			string shown = session.Run("wait 0.02", "show");
			Assert.Equal(10, level.BulletsCount);
			Assert.Contains("bulletsCountLabel: 10", shown);
		}
	}

	[Fact]
	public void TheGrenadeLauncherSpendsNoBulletTheGunDoesNotHave()
	{
		using (GameSession session = PastTutorial())
		{
			ProgressManager.Instance.AddNewGun(GunType.MGL);
			session.Run("tap uiItem 10", "wait 1", "tap centralButton", "wait 2");
			Level level = LevelManager.Instance.CurrentLevel;
			// This checks that the tap on uiItem 10 selected the MGL.
			Assert.Equal(GunType.MGL, level.CurrentWeapon.GunType);
			for (int i = 0; i < 4; i++)
			{
				session.Run("down fireButton", "wait 0.06", "up fireButton", "wait 0.3");
			}
			// Four shots leave 20 bullets.
			Assert.Equal(20, level.BulletsCount);
			level.BulletsCount = 1;
			session.Run("down fireButton", "wait 0.06", "up fireButton");
			// With one bullet left, a shot ends at 0 and goes no lower.
			Assert.Equal(0, level.BulletsCount);
		}
	}

	/// <summary>
	/// A player who has played the pistol tutorial: the carousel's Glock is the plain gun.
	/// </summary>
	private static GameSession PastTutorial()
	{
		return new GameSession(GameSession.SavedProgress(0, 0));
	}

	/// <summary>
	/// Runs the game while the gun is in flight and returns the state that ended it.
	/// </summary>
	private static GameState Fly(GameSession session)
	{
		// At most 120 steps of 0.5 s, or 60 s of game time; if the gun is still flying, Game is
		// returned.
		for (int i = 0; i < 120 && GameManager.Instance.CurrentGameState == GameState.Game; i++)
		{
			session.Run("wait 0.5");
		}
		return GameManager.Instance.CurrentGameState;
	}

	private static void PlaceGun(GameSession session, WeaponBase weapon, float height)
	{
		Vector3 position = weapon.CachedTransform.position;
		weapon.CachedRigidbody.velocity = Vector2.zero;
		// The height is measured from the gun's start height, and x and z are kept.
		weapon.CachedTransform.position = new Vector3(position.x, weapon.StartPosition.y + height, position.z);
		session.Run("wait 0.02");
	}
}
