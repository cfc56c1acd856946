/*
 * Adds guided pauses to WeaponBase's recoil flight. When the z rotation enters a window around 180
 * degrees, FixedUpdate shows a prompt through TutorialPlay and eases Time.timeScale toward
 * freezeTimeScale. A shot, a fire press or leaving the window restores full speed. freezeCount
 * caps the number of pauses, and the result, retry and mission-complete states end them for good.
 */
using UnityEngine;


using Spine.Unity;

public class TutorialWeapon : WeaponBase
{
	#region consts
	public static string TUTORIAL_SHOOT_TO_FLY_UP = "ui.tutorial.shoottoflyup";
	public static string TAP_TO_SHOOT = "ui.tutorial.taptoshoot";
	#endregion

	#region fields
	int shootCount;

	bool isFirstFlyNow;
	/// <summary>
	/// Starts false, so the first pause happens only after the weapon has left the window by more
	/// than a degree. It is set again on each exit and cleared on each pause.
	/// </summary>
	bool canFreeze;
	int  freezeCount;

	[Header("TutorialWeapon")]

	[SerializeField] float delayEnableDelayAfterStart = 0.5f;
	[SerializeField] float startShootDuration         = 0.8f;
	[SerializeField] float canSecondShootDelay        = 0.8f;

	[SerializeField] float stopWeaponAngleLeft  = 170;
	[SerializeField] float stopWeaponAngleRight = 190;

	[SerializeField] int tutorialShootCount = 5;

	[SerializeField] float freezeTimeScale = 0.1f;
	bool wasShootInCurrentFreeze = true;
	#endregion

	#region properties
	/// <summary>
	/// Stays true after the last pause, when freezeCount equals tutorialShootCount, so exits still
	/// restore time while CanTutorialPlay already blocks a new pause. With the default 5, pauses 1
	/// to 5 occur, and int.MaxValue turns both properties off.
	/// </summary>
	bool IsTutorialPlay
	{
		get { return freezeCount <= tutorialShootCount && !IsClone; }
	}

	bool CanTutorialPlay
	{
		get { return freezeCount < tutorialShootCount && !IsClone; }
	}

	string CurrentTextKey
	{
		get { return shootCount == 0 ? TAP_TO_SHOOT : TUTORIAL_SHOOT_TO_FLY_UP; }
	}

	bool IsTutorialPistol
	{
		get { return GunType == GunType.TutorialBeretta || GunType == GunType.TutorialGlock || GunType == GunType.TutorialColt || GunType == GunType.TutorialMagnum44 || GunType == GunType.TutorialAlienBlaster; }
	}
	#endregion

	#region methods
	#region protected
	/// <summary>
	/// A first-ever battle starts the weapon unsimulated, and AddForceToWeapon turns physics back
	/// on at the first shot.
	/// </summary>
	protected override void Start ()
	{
		if (SingletonMonoBehaviour<ProgressManager>.Instance.BattleCount == 0)
		{
			Enable(false);
		}

		base.Start();
	}

	protected override void OnEnable ()
	{
		base.OnEnable ();

		if (SingletonMonoBehaviour<GameManager>.Instance.CurrentGameState == GameState.Game && IsTutorialPlay && !IsClone)
		{
			GUIManager.InputDisable(this);
			SingletonMonoBehaviour<Scheduler>.Instance.CallMethodWithDelay(this, () =>
			{
				GUIManager.InputEnable(this);
				Enable(false);

				TutorialPlay(true, SingletonMonoBehaviour<LocalisationManager>.Instance.GetTextByKey(TUTORIAL_SHOOT_TO_FLY_UP));
				
				if (SingletonMonoBehaviour<ProgressManager>.Instance.BattleCount == 0 && IsTutorialPistol)
				{
					GUIManager.ShowPopupOver(PopupType.Tutorial);
				}
			},
			delayEnableDelayAfterStart);
		}
	}

	protected override void FixedUpdate ()
	{
		base.FixedUpdate();

		if (IsTutorialPlay)
		{
			if (stopWeaponAngleLeft <= CachedTransform.eulerAngles.z && stopWeaponAngleRight >= CachedTransform.eulerAngles.z)
			{
				if (canFreeze && CanTutorialPlay)
				{
					TutorialPlay(true, SingletonMonoBehaviour<LocalisationManager>.Instance.GetTextByKey(CurrentTextKey));

					freezeCount++;
					canFreeze = false;
                    wasShootInCurrentFreeze = false;
				}

                if (!wasShootInCurrentFreeze)
                {
                    // value is 0 at the window edge and 1 at 180. For z = 175 it is (175 - 170) /
                    // 10 = 0.5, so the Lerp factor 1.5 is clamped to 1 and timeScale jumps to
                    // freezeTimeScale. For z = 171 it is 0.1, so timeScale moves 30% of the way on
                    // each step.
                    float value = CachedTransform.eulerAngles.z < 180 ? (CachedTransform.eulerAngles.z - stopWeaponAngleLeft) / (180 - stopWeaponAngleLeft) : (stopWeaponAngleRight - CachedTransform.eulerAngles.z) / (stopWeaponAngleRight - 180);
                    Time.timeScale = Mathf.Lerp(Time.timeScale, freezeTimeScale, value * 3);
                }
			}
			else if (stopWeaponAngleLeft - 1 > CachedTransform.eulerAngles.z || stopWeaponAngleRight + 1 < CachedTransform.eulerAngles.z)
			{
                if (!canFreeze)
                {
                    canFreeze = true;
                }

				TutorialPlay(false);

                if (Time.timeScale != 1)
                {
                    Time.timeScale = 1;
                }
			}
		}
	}

	protected override void AddForceToWeapon (float topForce, float rightForce, float bottomForce, float leftForce)
	{
		// Physics is switched back on before the base method applies its impulses. The prompt and
		// the slowed time are cleared because the player has answered the pause.
		if (IsTutorialPlay)
		{
			Enable(true);

            TutorialPlay(false);
            wasShootInCurrentFreeze = true;

            if (Time.timeScale != 1)
            {
                Time.timeScale = 1;
            }
		}

		base.AddForceToWeapon (topForce, rightForce, bottomForce, leftForce);
	}

	protected override void Shoot ()
	{
		if (!isFirstFlyNow)
		{
			base.Shoot();

			shootCount++;
		}
	}

	protected override void OnGameStateChanged (GameState prevState, GameState nextState)
	{
		base.OnGameStateChanged (prevState, nextState);

		if (nextState == GameState.RetryByAD || nextState == GameState.Result || nextState == GameState.MissionCompleted)
		{
			TutorialPlay(false);
            Time.timeScale = 1;
			freezeCount = int.MaxValue;
		}
	}
	
	protected override void OnPlayGameClick ()
	{
		// The start impulse is scheduled only when a later battle goes from menu to game.
		// Otherwise this override never calls the base method, so it adds no start impulse. The
		// dark sprite covers the 0.2 s delay, after which the base method waits its own 0.1 s.
		if (SingletonMonoBehaviour<ProgressManager>.Instance.BattleCount > 0 && IsTutorialPlay && !IsClone && SingletonMonoBehaviour<GameManager>.Instance.PreviousGameState == GameState.Menu && SingletonMonoBehaviour<GameManager>.Instance.CurrentGameState == GameState.Game)
		{
            SingletonMonoBehaviour<LevelManager>.Instance.CurrentLevel.GeneralDarkSprite.gameObject.SetActive(true);

			SingletonMonoBehaviour<Scheduler>.Instance.CallMethodWithDelay(this, () =>
			{
                SingletonMonoBehaviour<LevelManager>.Instance.CurrentLevel.GeneralDarkSprite.gameObject.SetActive(false);
				base.OnPlayGameClick();
			},
			0.2f);

			if (IsTutorialPistol)
			{
				GUIManager.ShowPopupOver(PopupType.Tutorial);
			}
		}
	}

	public override void OnDownEvent ()
	{
		base.OnDownEvent ();

        if (Time.timeScale != 1)
        {
            Time.timeScale = 1;
        }
	}
	#endregion
	#endregion
}
