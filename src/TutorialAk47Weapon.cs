/*
 * Runs a tutorial on top of the base weapon for non-clone weapons. Shortly after the level starts
 * it calls Enable(false) and passes the hold-to-try text to TutorialPlay, and the first few shots
 * spawn bullets without spending ammo. After that, each time the weapon's z angle enters the
 * stopWeaponAngleLeft–Right window, up to tutorialShootCount times, it shows the shoot-to-fly-up
 * text and slows time. Shooting, touching, leaving the window, or reaching retry or result
 * restores normal time.
 */
using UnityEngine;

public class TutorialAk47Weapon : WeaponBase
{
	public static string HOLT_TO_TRY = "ui.tutorial.holdtotryburstfire";
	public static string TAP_TO_SHOOT = "ui.tutorial.taptoshoot";
	public static string TUTORIAL_SHOOT_TO_FLY_UP = "ui.tutorial.shoottoflyup";

	[SerializeField]
	[HeaderAttribute("Tutorial")]
	private int bulletCountForStart = 4;
	[SerializeField]
	private float delayEnableDelayAfterStart = 0.5f;
	[SerializeField]
	private float canSecondShootDelay = 0.8f;


	[SerializeField]
	private float stopWeaponAngleLeft = 170;
	[SerializeField]
	private float stopWeaponAngleRight = 190;
	[SerializeField]
	private int tutorialShootCount = 5;
	[SerializeField]
	private float freezeTimeScale = 0.1f;


	private int currentShootCount = 0;
	private bool isFirstFlyNow = true;
	private bool canFreeze;
	private int freezeCount;
	private bool wasShootInCurrentFreeze = true;

	private bool IsTutorialPlay
	{
		get
		{
			// Stays true one step longer than CanTutorialPlay: at freezeCount equal to
			// tutorialShootCount no new freeze starts, but leaving the window still resets time.
			// Setting freezeCount to int.MaxValue turns both off.
			return freezeCount <= tutorialShootCount && !IsClone;
		}
	}

	private bool CanTutorialPlay
	{
		get
		{
			return freezeCount < tutorialShootCount && !IsClone;
		}
	}

	protected override void OnEnable()
	{
		base.OnEnable();
		if (SingletonMonoBehaviour<GameManager>.Instance.CurrentGameState == GameState.Game && IsTutorialPlay && !IsClone)
		{
			isFirstFlyNow = true;
			SingletonMonoBehaviour<Scheduler>.Instance.CallMethodWithDelay(this, () =>
			{
				Enable(false);
				TutorialPlay(true, SingletonMonoBehaviour<LocalisationManager>.Instance.GetTextByKey(HOLT_TO_TRY));
			}, delayEnableDelayAfterStart);

			// Shoot ignores calls until this fires, delayEnableDelayAfterStart +
			// canSecondShootDelay after enable (1.3 s with the defaults).
			SingletonMonoBehaviour<Scheduler>.Instance.CallMethodWithDelay(this, () =>
			{
				isFirstFlyNow = false;
			}, delayEnableDelayAfterStart + canSecondShootDelay);
		}
	}

	protected override void FixedUpdate()
	{
		base.FixedUpdate();
		if (IsTutorialPlay)
		{
			if (stopWeaponAngleLeft <= CachedTransform.eulerAngles.z && stopWeaponAngleRight >= CachedTransform.eulerAngles.z)
			{
				// canFreeze starts false and is set only outside the window, so each freeze needs
				// the weapon to leave the window and re-enter it.
				if (canFreeze && CanTutorialPlay)
				{
					TutorialPlay(true, SingletonMonoBehaviour<LocalisationManager>.Instance.GetTextByKey(TUTORIAL_SHOOT_TO_FLY_UP));
					freezeCount++;
					canFreeze = false;
					wasShootInCurrentFreeze = false;
				}

				if (!wasShootInCurrentFreeze)
				{
					// The weight is 0 at either window edge and 1 at 180, and Lerp clamps weight ×
					// 3. With the defaults, z 175 gives 1.5, clamped to 1, so time jumps to 0.1; z
					// 171 moves it only 30% of the way.
					var weight = 0f;
					if (CachedTransform.eulerAngles.z < 180f)
					{
						weight = (CachedTransform.eulerAngles.z - stopWeaponAngleLeft) / (180f - stopWeaponAngleLeft);
					}
					else
					{
						weight = (stopWeaponAngleRight - CachedTransform.eulerAngles.z) / (stopWeaponAngleRight - 180f);
					}
					Time.timeScale = Mathf.Lerp(Time.timeScale, freezeTimeScale, weight * 3f);
				}
			}
			else
			{
				if (stopWeaponAngleLeft > CachedTransform.eulerAngles.z || stopWeaponAngleRight < CachedTransform.eulerAngles.z)
				{
					if (!canFreeze)
					{
						canFreeze = true;
					}
					TutorialPlay(false, null);
					if (Time.timeScale != 1f)
					{
						Time.timeScale = 1f;
					}
				}
			}
		}
	}

	protected override void Shoot()
	{
		if (!isFirstFlyNow)
		{
			// Shots are only fake-fired while the tutorial is on, no freeze has happened yet and
			// the count is below bulletCountForStart; with 4, the shots counted 0 to 3 spawn free
			// bullets and keep Enable(false).
			if (currentShootCount >= bulletCountForStart || !IsTutorialPlay || freezeCount > 0)
			{
				base.Shoot();
				Enable(true);
				TutorialPlay(false, null);
				wasShootInCurrentFreeze = true;
				if (Time.timeScale != 1f)
				{
					Time.timeScale = 1f;
				}
			}
			else
			{
				CreateBullet(bulletType, isDecreaseBullet: false);
				Enable(false);
				TutorialPlay(true, SingletonMonoBehaviour<LocalisationManager>.Instance.GetTextByKey(HOLT_TO_TRY));
			}
			currentShootCount++;
		}
	}

	protected override void OnGameStateChanged(GameState prevState, GameState nextState)
	{
		base.OnGameStateChanged(prevState, nextState);
		if (nextState == GameState.RetryByAD || nextState == GameState.Result)
		{
			TutorialPlay(false, null);
			Time.timeScale = 1f;
			freezeCount = int.MaxValue;
		}

		// Mission games skip the initial block on shooting.
		if (nextState == GameState.Game && SingletonMonoBehaviour<LevelManager>.Instance.CurrentGameMode == GameMode.MissionGame)
		{
			isFirstFlyNow = false;
		}
	}


	public override void OnDownEvent()
	{
		base.OnDownEvent();
		if (Time.timeScale != 1f)
		{
			Time.timeScale = 1f;
		}
	}
}
