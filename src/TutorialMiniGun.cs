/*
 * Runs the same slow-motion tutorial as TutorialAk47Weapon on a minigun, but a freeze ends only
 * once the barrel has spun up, not on a shot. Shortly after the level starts it calls
 * Enable(false) and shows the hold-to-try and single-shot texts, and the first full spin-up before
 * any freeze calls Enable(true). Each entry into the angle window, up to tutorialShootCount times,
 * shows the shoot-to-fly-up text and slows time until spin-up completes.
 */
using UnityEngine;

public class TutorialMiniGun : MiniGun
{
	public static string HOLT_TO_TRY = "ui.tutorial.holdtotryburstfire";
	public static string YOU_CANT_SINGLE_SHOT = "ui.tutorial.youcantmakesingleshot";
	public static string TAP_TO_SHOOT = "ui.tutorial.taptoshoot";
	public static string TUTORIAL_SHOOT_TO_FLY_UP = "ui.tutorial.shoottoflyup";

	[SerializeField]
	[HeaderAttribute("Tutorial")]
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


	private bool isFirstFlyNow;
	private bool canFreeze;
	private int freezeCount;
	private bool wasShootInCurrentFreeze = true;

	private bool IsTutorialPlay
	{
		get
		{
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
		if (SingletonMonoBehaviour<GameManager>.Instance.CurrentGameState == GameState.Game && IsTutorialPlay && !IsClone && IsTutorialPlay)
		{
			isFirstFlyNow = true;
			SingletonMonoBehaviour<Scheduler>.Instance.CallMethodWithDelay(this, () =>
			{
				Enable(false);
				TutorialPlay(true, SingletonMonoBehaviour<LocalisationManager>.Instance.GetTextByKey(HOLT_TO_TRY) + "\n" + SingletonMonoBehaviour<LocalisationManager>.Instance.GetTextByKey(YOU_CANT_SINGLE_SHOT));
			}, delayEnableDelayAfterStart);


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
				if (canFreeze && CanTutorialPlay)
				{
					TutorialPlay(true, SingletonMonoBehaviour<LocalisationManager>.Instance.GetTextByKey(TUTORIAL_SHOOT_TO_FLY_UP));
					freezeCount++;
					canFreeze = false;
					wasShootInCurrentFreeze = false;
				}

				// The slowdown runs only after a freeze has started in this pass. The weight is 0
				// at the window edges and 1 at 180; for example, z 185 gives (190 − 185) / 10 =
				// 0.5.
				if (!wasShootInCurrentFreeze && !canFreeze)
				{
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
					// The reset runs once per exit, while canFreeze is still false; later frames
					// outside the window leave the time scale untouched.
					if (!canFreeze)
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
	}

	protected override void ChangeMiniGunRotationTime(bool isIncrease)
	{
		// Dividing by timeScale keeps spin-up on real time during slow motion. At 0.1, each fixed
		// step counts ten times, so the 0.3 s spin-up still takes about 0.3 real seconds rather
		// than 3.
		MiniGunRotationTime += (isIncrease ? Time.deltaTime : -Time.deltaTime) / Time.timeScale;
		if (MiniGunRotationTime <= 0f)
		{
			SingletonMonoBehaviour<AudioManager>.Instance.StopAudioWithKey("MINIGUN_LOOP");
		}
		else
		{
			if (!SoundsManager.IsPlaying("MINIGUN_LOOP"))
			{
				SingletonMonoBehaviour<AudioManager>.Instance.PlayAudioWithKey("MINIGUN_LOOP");
			}
		}

		// Reaching full spin counts as the shot for the current freeze and ends it; before any
		// freeze, it also lifts the initial Enable(false).
		if (IsEnoughRotationTimeForShoot && IsTutorialPlay)
		{
			wasShootInCurrentFreeze = true;
			TutorialPlay(false, null);
			if (freezeCount == 0)
			{
				Enable(true);
			}
			if (Time.timeScale != 1f)
			{
				Time.timeScale = 1f;
			}
		}
	}

	protected override void OnGameStateChanged(GameState prevState, GameState nextState)
	{
		base.OnGameStateChanged(prevState, nextState);
		if (nextState == GameState.RetryByAD || nextState == GameState.Result)
		{
			TutorialPlay(false, null);
			Time.timeScale = 1f;
			// int.MaxValue makes IsTutorialPlay false, which ends the tutorial for this instance.
			freezeCount = int.MaxValue;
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
