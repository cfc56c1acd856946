/*
 * Tutorial variant of the grenade-launcher weapon that slows time while the weapon is turned to
 * about 180 degrees and prompts the player to shoot. FixedUpdate watches the z rotation: entering
 * the stop window starts a freeze, counted in freezeCount, and lerps Time.timeScale toward
 * freezeTimeScale until a shot; leaving it restores normal time and re-arms the freeze. Shoot
 * holds back real shots early in a press until the first freeze.
 */
using UnityEngine;

public class WeaponWithGrenadeLauncherTutorial : WeaponWithGrenadeLauncher
{
    int currentShootCount;

    [SerializeField]
    [Header("TutorialWeaponWithGrenadeLauncher")]
    int bulletCountForStart = 4;

    [SerializeField]
    float delayEnableDelayAfterStart = 0.5f;

    [SerializeField]
    float canSecondShootDelay = 1.5f;

    [SerializeField]
    float stopWeaponAngleLeft = 170;

    [SerializeField]
    float stopWeaponAngleRight = 190;

    [SerializeField]
    int tutorialShootCount = 5;

    bool isFirstFlyNow = true;

    /// <summary>
    /// Set only outside the window and its 1-degree margin, so each freeze needs the weapon to
    /// leave and re-enter.
    /// </summary>
    bool canFreeze;

    bool wasShootInCurrentFreeze = true;

    [SerializeField]
    float freezeTimeScale = 0.1f;

    int freezeCount;

    public static string TUTORIAL_SHOOT_TO_FLY_UP = "ui.tutorial.shoottoflyup";

    public static string TAP_TO_SHOOT = "ui.tutorial.taptoshoot";

    /// <summary>
    /// Still true at the last allowed freeze (freezeCount equal to tutorialShootCount), so that
    /// freeze can be released; CanTutorialPlay, strictly less, blocks starting another.
    /// </summary>
    bool IsTutorialPlay
    {
        get
        {
            return freezeCount <= tutorialShootCount && !IsClone;
        }
    }
    bool CanTutorialPlay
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
                    TutorialPlay(true, SingletonMonoBehaviour<LocalisationManager>.Instance.GetTextByKey(TutorialAk47Weapon.HOLT_TO_TRY));
                }, delayEnableDelayAfterStart);

            // Until this runs, Shoot ignores every shot.
            SingletonMonoBehaviour<Scheduler>.Instance.CallMethodWithDelay(this, () =>
                {
                    isFirstFlyNow = false;
                }, canSecondShootDelay);
        }
    }

    protected override void FixedUpdate()
    {
        base.FixedUpdate();

        if (IsTutorialPlay)
        {
            if (stopWeaponAngleLeft <= CachedTransform.eulerAngles.z &&
                stopWeaponAngleRight >= CachedTransform.eulerAngles.z)
            {
                if(canFreeze && CanTutorialPlay)
                {
                    TutorialPlay(true, SingletonMonoBehaviour<LocalisationManager>.Instance.GetTextByKey(TUTORIAL_SHOOT_TO_FLY_UP));

                    freezeCount++;

                    canFreeze = false;

                    wasShootInCurrentFreeze = false;
                }

                if (!wasShootInCurrentFreeze)
                {
                    // power is 0 at either window edge and 1 at 180 degrees; with the defaults, z
                    // 172 gives 0.2, so t 0.6 moves timeScale 60% toward freezeTimeScale each
                    // step, while at z 174 t is 1.2, which Lerp clamps to 1.
                    float power = CachedTransform.eulerAngles.z < 180
                                    ? (CachedTransform.eulerAngles.z - stopWeaponAngleLeft) / (180 - stopWeaponAngleLeft)
                                    : (stopWeaponAngleRight - CachedTransform.eulerAngles.z) / (stopWeaponAngleRight - 180);
                    Time.timeScale = Mathf.Lerp(Time.timeScale, freezeTimeScale, power * 3);
                }
            }
            else if (stopWeaponAngleLeft - 1 <= CachedTransform.eulerAngles.z &&
                     stopWeaponAngleRight + 1 >= CachedTransform.eulerAngles.z)
            {
            }
            else
            {
                if(!canFreeze)
                {
                    canFreeze = true;
                }
                TutorialPlay(false, null);

                if(Time.timeScale != 1)
                {
                    Time.timeScale = 1;
                }
            }
        }
    }

    protected override void Shoot()
    {
        if (!isFirstFlyNow)
        {
            // With bulletCountForStart 4 and no freeze yet, the first four shots of a press take
            // the else branch; the fifth, at count 4, fires normally. Releasing resets the count.
            if (currentShootCount >= bulletCountForStart || !IsTutorialPlay || freezeCount > 0)
            {
                base.Shoot();

                Enable(true);
                TutorialPlay(false, null);

                wasShootInCurrentFreeze = true;

                if (Time.timeScale != 1)
                {
                    Time.timeScale = 1;
                }
            }
            else
            {
                // Plain bullet only, skipping base.Shoot and with it the grenade counter.
                CreateBullet(bulletType, false);

                Enable(false);
                TutorialPlay(true, SingletonMonoBehaviour<LocalisationManager>.Instance.GetTextByKey(TutorialAk47Weapon.HOLT_TO_TRY));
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
            Time.timeScale = 1;
            // int.MaxValue makes both tutorial checks false, ending tutorial handling for this
            // instance.
            freezeCount = int.MaxValue;
        }
    }

    public override void OnUpEvent()
    {
        base.OnUpEvent();

        currentShootCount = 0;
    }

    public override void OnDownEvent()
    {
        base.OnDownEvent();

        // A new press always releases any slow-down.
        if(Time.timeScale != 1)
        {
            Time.timeScale = 1;
        }
    }
}
