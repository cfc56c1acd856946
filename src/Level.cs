/*
 * Runs one round of play: it spawns the player's weapon plus a clone kept one screen width plus
 * offset away, so the weapon wraps across the screen edges, and it turns weapon height into score
 * and tracks bullets. Game state changes from GameManager drive the flow: TuneCurrentWeapon
 * positions and enables the weapon first, then the handler resets score, starts the resume
 * countdown, shows popups, reloads counters and saves a new best. Weapon, bottom-collision,
 * mission, tap and tutorial events arrive through static events subscribed in OnEnable. UI listens
 * to the static events raised here for score, bullets, countdown, new best and clone swaps.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Analytics;

public class Level : MonoBehaviour
{
    /// <summary>
    /// Gap added to the screen width when placing the clone; the clone sits width + offset from the
    /// weapon, and the wrap triggers at half of that distance.
    /// </summary>
    [SerializeField]
    private float offsetClonePosition = 100;

    /// <summary>
    /// Height units per score point: a height of 1250 with 500 gives score 2. Score marks are
    /// placed at score * divider, the same height at which that score was reached.
    /// </summary>
    [SerializeField]
    private int scoreDivider = 500;

    [SerializeField]
    private GameObject backgroundPrefab;

    [SerializeField]
    private ScoreMark markPrefab;
    /// <summary>
    /// Overlay that follows the weapon every frame; it is shown during pause, retry, the resume
    /// countdown and tutorials.
    /// </summary>
    [SerializeField]
    private tk2dSprite darkSprite;

    #region Times

    [SerializeField]
    private tk2dSprite generalDarkSprite;

    /// <summary>
    /// Start value of the resume countdown. It also sets the weapon enable delay after a pause, as
    /// this value divided by timerScale, so the countdown and the delay end together.
    /// </summary>
    [Header("Times")]
    [SerializeField]
    private float delayAfterPauseAndRetry = 3;

    /// <summary>
    /// Countdown units consumed per real second: with 3 and 3, the countdown lasts one second.
    /// </summary>
    [SerializeField]
    private float timerScale = 3;

    [SerializeField]
    private float slowMotionDuration = 2;

    /// <summary>
    /// Seconds over which time scale ramps down from 1 to slowMotionTimeScale in
    /// SlowMotionCoroutine.
    /// </summary>
    [SerializeField]
    private float slowMotionStartDuration = .5f;

    [SerializeField]
    private float slowMotionTimeScale = .05f;

    /// <summary>
    /// Number of times in a run that the bullet count landed exactly on 0 in AddBullets.
    /// </summary>
    private int defuseGunCount;
    private int score;
    /// <summary>
    /// int.MinValue means not yet loaded; the BulletsCount getter then reads the weapon's
    /// StartBulletsCount. ReloadLevel sets it back to this value.
    /// </summary>
    private int bulletsCount = int.MinValue;
    private int coinsCountPerGame;

    /// <summary>
    /// Score at the previous shot, used to measure the score gained between two shots.
    /// </summary>
    private int scoreBeforeTap;

    private ChunkSpawner currentChunkSpawner;

    private WeaponBase currentWeapon;
    /// <summary>
    /// Copy of the weapon with gravity off, moved every LateUpdate to mirror the real weapon on the
    /// other side of the screen.
    /// </summary>
    private WeaponBase cloneWeapon;

    /// <summary>
    /// Markers for the stored best and last scores; they are created once and reused across runs.
    /// </summary>
    private ScoreMark bestMark;
    private ScoreMark lastMark;

    private bool isEnableTimer;

    /// <summary>
    /// True while the mission slow motion plays; it suppresses the bottom-collision handling so the
    /// round isn't ended meanwhile.
    /// </summary>
    private bool isSlowMotionPlay;
    private float currentTimerDuration;

    #endregion Times

    /// <summary>
    /// Carries the new bullet count and the isScaleBar flag passed to AddBullets.
    /// </summary>
    public static event Action<int, bool> OnBulletsCountChange;

    public static event Action<int> OnScoreChange;

    public static event Action<int> OnTimerValueChange;

    public static event Action<bool> OnTimerEnable;

    public static event Action NewBestScore;

    public static event Action OnSwitchClone;

    public ChunkSpawner CurrentChunkSpawner
    {
        get
        {
            // Looked up lazily on this same GameObject and cached after the first successful
            // lookup.
            if (currentChunkSpawner == null)
            {
                currentChunkSpawner = gameObject.GetComponent<ChunkSpawner>();
            }

            return currentChunkSpawner;
        }
    }

    public WeaponBase CurrentWeapon
    {
        get
        {
            return currentWeapon;
        }

        set
        {
            currentWeapon = value;
        }
    }

    public WeaponBase CloneWeapon
    {
        get
        {
            return cloneWeapon;
        }
    }

    public int BulletsCount
    {
        get
        {
            // Loads the start count lazily, so CurrentWeapon must exist before the first read.
            if (bulletsCount == int.MinValue)
            {
                bulletsCount = CurrentWeapon.StartBulletsCount;
            }

            return bulletsCount;
        }

        set
        {
            bulletsCount = value;
        }
    }

    public int Score
    {
        get
        {
            return score;
        }

        set
        {
            // Events fire only on a real change, so setting the same score twice raises nothing.
            if (score != value)
            {
                score = value;
                if (OnScoreChange != null)
                {
                    OnScoreChange(value);
                }

                // Compared with the stored best, which is only written in SaveBestScore, so
                // NewBestScore fires on every increase above it during a round, not only the
                // first.
                if (Score > SingletonMonoBehaviour<ProgressManager>.Instance.BestScore)
                {
                    IsNewBestScoreInCurrentRound = true;
                    if (NewBestScore != null)
                    {
                        NewBestScore();
                    }
                }
            }
        }
    }

    public bool IsDarkSpriteEnable
    {
        get
        {
            return darkSprite.isActiveAndEnabled;
        }
    }

    public tk2dSprite GeneralDarkSprite
    {
        get
        {
            return generalDarkSprite;
        }
    }

    public int CoinsCountPerGame
    {
        get
        {
            return coinsCountPerGame;
        }

        set
        {
            coinsCountPerGame = value;
        }
    }

    private bool IsEnableTimer
    {
        get
        {
            return isEnableTimer;
        }

        set
        {
            // Turning the countdown on resets it to delayAfterPauseAndRetry before OnTimerEnable
            // fires, so listeners already see the full value.
            if (isEnableTimer != value)
            {
                if (value)
                {
                    CurrentTimerDuration = delayAfterPauseAndRetry;
                }

                if (OnTimerEnable != null)
                {
                    OnTimerEnable(value);
                }

                isEnableTimer = value;
            }
        }
    }

    private float CurrentTimerDuration
    {
        get
        {
            return currentTimerDuration;
        }

        set
        {
            // Listeners receive the floored value: 2.7 is sent as 2. The event still fires on
            // every frame's change, even when the floored value stays the same.
            if (currentTimerDuration != value)
            {
                currentTimerDuration = value;
                if (OnTimerValueChange != null)
                {
                    OnTimerValueChange(Mathf.FloorToInt(value));
                }
            }
        }
    }

    public bool IsNewBestScoreInCurrentRound { get; set; }

    public bool IsNewLevelInCurrentRound { get; set; }

    /// <summary>
    /// True from Menu until the first bottom hit; that first hit offers the retry instead of ending
    /// the round.
    /// </summary>
    public bool IsFirstWeaponCollision { get; set; }

    /// <summary>
    /// Each subscription here must have a matching removal in OnDisable, or the static events would
    /// keep calling a disabled Level.
    /// </summary>
    private void OnEnable()
    {
        GameManager.OnGameStateChanged += GameManager_OnGameStateChanged;
        WeaponBase.OnWeaponHeightChange += WeaponBase_OnWeaponHeightChange;
        WeaponBase.OnWeaponShot += WeaponBase_OnWeaponShot;
        GameManager.OnGamePause += GameManager_OnGamePause;
        BottomLimitCollider.OnWeaponCollision += BottomLimitCollider_OnWeaponCollision;
        GameScreen.EnableWeaponAfterTap += GameScreen_EnableWeaponAfterTap;
        MissionBase.OnMissionPerform += MissionBase_OnMissionPerform;
        GameManager.OnGameFocus += GameManager_OnGameFocus;
        WeaponBase.OnTutorialPlay += WeaponBase_OnTutorialPlay;
    }

    private void OnDisable()
    {
        GameManager.OnGameStateChanged -= GameManager_OnGameStateChanged;
        WeaponBase.OnWeaponHeightChange -= WeaponBase_OnWeaponHeightChange;
        WeaponBase.OnWeaponShot -= WeaponBase_OnWeaponShot;
        GameManager.OnGamePause -= GameManager_OnGamePause;
        BottomLimitCollider.OnWeaponCollision -= BottomLimitCollider_OnWeaponCollision;
        GameScreen.EnableWeaponAfterTap -= GameScreen_EnableWeaponAfterTap;
        MissionBase.OnMissionPerform -= MissionBase_OnMissionPerform;
        GameManager.OnGameFocus -= GameManager_OnGameFocus;
        WeaponBase.OnTutorialPlay -= WeaponBase_OnTutorialPlay;

        // Last chance to persist a new best before this object goes away.
        SaveBestScore();
    }

    private void Start()
    {
        // A stored gun type of None is replaced by Magnum44 as the starting gun.
        GunType weaponGunType = SingletonMonoBehaviour<ProgressManager>.Instance.LastChoosenGunType == GunType.None ? GunType.Magnum44 : SingletonMonoBehaviour<ProgressManager>.Instance.LastChoosenGunType;
        // Both weapons must exist before LateUpdate runs, because it reads CurrentWeapon and
        // CloneWeapon without a null check.
        CreateWeapon(weaponGunType);
        CreateMarks();
    }

    /// <summary>
    /// Keeps the clone on the side opposite the weapon. With a width of 1000 and an offset of 100,
    /// the span is 1100 and the threshold is 550. A weapon at x = 600 has its clone at -500. Past
    /// the threshold, the weapon jumps to -500 and the clone to 600, so the pair swap places
    /// without a visible jump.
    /// </summary>
    private void LateUpdate()
    {
        Vector3 currentWeaponPosition = CurrentWeapon.CachedTransform.localPosition;
        Vector3 moveVector = (currentWeaponPosition.x > 0 ? Vector3.left : Vector3.right) * (SingletonMonoBehaviour<GameManager>.Instance.CachedCameraController.Tk2dCamera.ScreenExtents.width + offsetClonePosition);

        CloneWeapon.CachedTransform.localPosition = currentWeaponPosition + moveVector;
        CloneWeapon.CachedTransform.rotation = CurrentWeapon.CachedTransform.rotation;

        if ((SingletonMonoBehaviour<GameManager>.Instance.CachedCameraController.Tk2dCamera.ScreenExtents.width + offsetClonePosition) * .5f - Mathf.Abs(currentWeaponPosition.x) < 0)
        {
            CurrentWeapon.CachedTransform.localPosition += moveVector;
            CloneWeapon.CachedTransform.localPosition -= moveVector;

            if (OnSwitchClone != null)
            {
                OnSwitchClone();
            }
        }

        // The overlay follows the live weapon after any swap, so it is set after the wrap step.
        darkSprite.CachedTransform.position = CurrentWeapon.CachedTransform.position;

        // With timerScale 3, three countdown units pass per second. When the countdown reaches
        // zero, the overlay is hidden and the countdown is turned off.
        if (IsEnableTimer)
        {
            CurrentTimerDuration -= Time.deltaTime * timerScale;

            if (CurrentTimerDuration <= 0)
            {
                darkSprite.gameObject.SetActive(false);
                IsEnableTimer = false;
            }
        }
    }

    /// <summary>
    /// Adds to the field directly, without the lazy getter. A total of exactly 0 counts one defuse;
    /// negative totals don't.
    /// </summary>
    public void AddBullets(int count, bool isScaleBar = false)
    {
        bulletsCount += count;

        if (bulletsCount == 0)
        {
            defuseGunCount++;
        }

        if (OnBulletsCountChange != null)
        {
            OnBulletsCountChange(bulletsCount, isScaleBar);
        }
    }

    /// <summary>
    /// Destroys both weapons and builds the new pair. Unlike CreateWeapon, it also stops physics,
    /// resets the position and sets the rotation to 180 degrees. In Menu, the new weapon is hidden.
    /// </summary>
    public void ChangeWeapon(GunType gunType)
    {
        Destroy(CurrentWeapon.gameObject);
        Destroy(cloneWeapon.gameObject);

        gunType = CheckTutorialWeaponType(gunType);

        CurrentWeapon = Instantiate(SingletonMonoBehaviour<ContentManager>.Instance.GetIngameWeaponByType(gunType), transform);
        CurrentWeapon.CachedTransform.localPosition = Vector3.zero;
        CurrentWeapon.CachedRigidbody.simulated = false;
        CurrentWeapon.CachedRigidbody.velocity = Vector3.zero;
        CurrentWeapon.CachedRigidbody.angularVelocity = 0;
        CurrentWeapon.CachedTransform.localPosition = Vector3.zero;
        CurrentWeapon.CachedTransform.localEulerAngles = Vector3.forward * 180;

        cloneWeapon = Instantiate(SingletonMonoBehaviour<ContentManager>.Instance.GetIngameWeaponByType(gunType), transform);
        // The clone starts to the right; LateUpdate moves it to the correct side on the next
        // frame.
        cloneWeapon.CachedTransform.localPosition = Vector3.zero + Vector3.right * (SingletonMonoBehaviour<GameManager>.Instance.CachedCameraController.Tk2dCamera.ScreenExtents.width + offsetClonePosition);
        cloneWeapon.CachedRigidbody.gravityScale = 0;
        cloneWeapon.IsClone = true;

        if (SingletonMonoBehaviour<GameManager>.Instance.CurrentGameState == GameState.Menu)
        {
            CurrentWeapon.gameObject.SetActive(false);
        }
    }

    private void CreateWeapon(GunType gunType)
    {
        gunType = CheckTutorialWeaponType(gunType);

        CurrentWeapon = Instantiate(SingletonMonoBehaviour<ContentManager>.Instance.GetIngameWeaponByType(gunType), transform);
        CurrentWeapon.CachedTransform.localPosition = Vector3.zero;

        cloneWeapon = Instantiate(SingletonMonoBehaviour<ContentManager>.Instance.GetIngameWeaponByType(gunType), transform);
        cloneWeapon.CachedTransform.localPosition = Vector3.zero + Vector3.right * (SingletonMonoBehaviour<GameManager>.Instance.CachedCameraController.Tk2dCamera.ScreenExtents.width + offsetClonePosition);
        cloneWeapon.CachedRigidbody.gravityScale = 0;
        cloneWeapon.IsClone = true;
    }

    /// <summary>
    /// Swaps in the tutorial variant of a gun until the player has played its group. AK47, M16,
    /// P90, Thompson and Uzi check WasAutomaticWeaponGame, MiniGun checks WasMiniGunGame, and the
    /// single-shot guns check WasOneShootGame. SkipTutorial disables all swaps, and other types
    /// pass through unchanged.
    /// </summary>
    private GunType CheckTutorialWeaponType(GunType gunType)
    {
        if (gunType == GunType.AK47 && !SingletonMonoBehaviour<ProgressManager>.Instance.WasAutomaticWeaponGame && !SingletonMonoBehaviour<DebugManager>.Instance.SkipTutorial)
        {
            return GunType.TutorialAK47;
        }
        else if (gunType == GunType.M16 && !SingletonMonoBehaviour<ProgressManager>.Instance.WasAutomaticWeaponGame && !SingletonMonoBehaviour<DebugManager>.Instance.SkipTutorial)
        {
            return GunType.TutorialM16;
        }
        else if (gunType == GunType.P90 && !SingletonMonoBehaviour<ProgressManager>.Instance.WasAutomaticWeaponGame && !SingletonMonoBehaviour<DebugManager>.Instance.SkipTutorial)
        {
            return GunType.TutorialP90;
        }
        else if (gunType == GunType.Thompson && !SingletonMonoBehaviour<ProgressManager>.Instance.WasAutomaticWeaponGame && !SingletonMonoBehaviour<DebugManager>.Instance.SkipTutorial)
        {
            return GunType.TutorialThompson;
        }
        else if (gunType == GunType.Uzi && !SingletonMonoBehaviour<ProgressManager>.Instance.WasAutomaticWeaponGame && !SingletonMonoBehaviour<DebugManager>.Instance.SkipTutorial)
        {
            return GunType.TutorialUzi;
        }
        else if (gunType == GunType.MiniGun && !SingletonMonoBehaviour<ProgressManager>.Instance.WasMiniGunGame && !SingletonMonoBehaviour<DebugManager>.Instance.SkipTutorial)
        {
            return GunType.TutorialMiniGun;
        }
        else if (gunType == GunType.Magnum44 && !SingletonMonoBehaviour<ProgressManager>.Instance.WasOneShootGame && !SingletonMonoBehaviour<DebugManager>.Instance.SkipTutorial)
        {
            return GunType.TutorialMagnum44;
        }
        else if (gunType == GunType.Glock && !SingletonMonoBehaviour<ProgressManager>.Instance.WasOneShootGame && !SingletonMonoBehaviour<DebugManager>.Instance.SkipTutorial)
        {
            return GunType.TutorialGlock;
        }
        else if (gunType == GunType.Beretta && !SingletonMonoBehaviour<ProgressManager>.Instance.WasOneShootGame && !SingletonMonoBehaviour<DebugManager>.Instance.SkipTutorial)
        {
            return GunType.TutorialBeretta;
        }
        else if (gunType == GunType.M202 && !SingletonMonoBehaviour<ProgressManager>.Instance.WasOneShootGame && !SingletonMonoBehaviour<DebugManager>.Instance.SkipTutorial)
        {
            return GunType.TutorialM202;
        }
        else if (gunType == GunType.Bazooka && !SingletonMonoBehaviour<ProgressManager>.Instance.WasOneShootGame && !SingletonMonoBehaviour<DebugManager>.Instance.SkipTutorial)
        {
            return GunType.TutorialBazooka;
        }
        else if (gunType == GunType.MGL && !SingletonMonoBehaviour<ProgressManager>.Instance.WasOneShootGame && !SingletonMonoBehaviour<DebugManager>.Instance.SkipTutorial)
        {
            return GunType.TutorialMGL;
        }
        else if (gunType == GunType.AlienBlaster && !SingletonMonoBehaviour<ProgressManager>.Instance.WasOneShootGame && !SingletonMonoBehaviour<DebugManager>.Instance.SkipTutorial)
        {
            return GunType.TutorialAlienBlaster;
        }
        else if (gunType == GunType.AWP && !SingletonMonoBehaviour<ProgressManager>.Instance.WasOneShootGame && !SingletonMonoBehaviour<DebugManager>.Instance.SkipTutorial)
        {
            return GunType.TutorialAWP;
        }
        else if (gunType == GunType.Colt && !SingletonMonoBehaviour<ProgressManager>.Instance.WasOneShootGame && !SingletonMonoBehaviour<DebugManager>.Instance.SkipTutorial)
        {
            return GunType.TutorialColt;
        }

        return gunType;
    }

    /// <summary>
    /// Resets the per-run counters. Bullets go back to the sentinel, so the next read of
    /// BulletsCount reloads the start count. Score is reset separately in the state handler.
    /// </summary>
    private void ReloadLevel()
    {
        bulletsCount = int.MinValue;
        coinsCountPerGame = 0;
        defuseGunCount = 0;
        scoreBeforeTap = 0;
        CurrentWeapon.ResetWeapon();

        CreateMarks();
    }

    /// <summary>
    /// Marks appear only outside mission mode. The last-score mark is shown only when it differs
    /// from the best; otherwise an existing one is destroyed so it doesn't overlap the best mark.
    /// </summary>
    private void CreateMarks()
    {
        if (SingletonMonoBehaviour<LevelManager>.Instance.CurrentGameMode != GameMode.MissionGame)
        {
            int bestScore = SingletonMonoBehaviour<ProgressManager>.Instance.BestScore;
            int lastScore = SingletonMonoBehaviour<ProgressManager>.Instance.LastScore;

            CheckMark(ref bestMark, ScoreMarkType.Best, bestScore);

            if (bestScore != lastScore)
            {
                CheckMark(ref lastMark, ScoreMarkType.Last, lastScore);
            }
            else
            {
                if (lastMark != null)
                {
                    Destroy(lastMark.gameObject);
                }
            }
        }
    }

    /// <summary>
    /// Scores of 2 or less create or move nothing, so an existing mark stays where it was. A score
    /// of 10 with a divider of 500 puts the mark at y = 5000.
    /// </summary>
    private void CheckMark(ref ScoreMark mark, ScoreMarkType type, int markScore)
    {
        if (markScore > 2)
        {
            if (mark == null)
            {
                mark = Instantiate(markPrefab, transform);
                mark.SetType(type);
            }

            mark.transform.localPosition = Vector3.up * markScore * scoreDivider;
            mark.SetScore(markScore);
        }
    }

    /// <summary>
    /// Menu stops the weapon, centres it at 180 degrees and disables it. Entering Game sends an
    /// analytics event. Coming from Menu, the current position is stored as StartPosition. Coming
    /// from a retry or a result, the weapon is reset at x = 0 at the camera's height. After
    /// RetryByAD, the weapon is not enabled here.
    /// </summary>
    private void TuneCurrentWeapon(GameState prevState, GameState nextState)
    {
        switch (nextState)
        {
            case GameState.Menu:
                {
                    CurrentWeapon.CachedRigidbody.velocity = Vector3.zero;
                    CurrentWeapon.CachedRigidbody.angularVelocity = 0;
                    CurrentWeapon.CachedTransform.localPosition = Vector3.zero;
                    CurrentWeapon.CachedTransform.localEulerAngles = Vector3.forward * 180;
                    EnableWeapon(false, 0);
                    break;
                }

            case GameState.Game:
                {
                    Analytics.CustomEvent(AnalyticsKeys.WEAPON_STARTLEVEL + CurrentWeapon.GunType.ToString());

                    if (prevState == GameState.Menu)
                    {
                        CurrentWeapon.StartPosition = CurrentWeapon.CachedTransform.position;
                    }
                    else if (prevState == GameState.RetryByAD || prevState == GameState.Result || prevState == GameState.MissionCompleted)
                    {
                        CurrentWeapon.CachedRigidbody.velocity = Vector3.zero;
                        CurrentWeapon.CachedRigidbody.angularVelocity = 0;
                        CurrentWeapon.CachedTransform.localPosition = new Vector3(0, SingletonMonoBehaviour<GameManager>.Instance.CachedCameraController.CachedTransform.localPosition.y, CurrentWeapon.CachedTransform.localPosition.z);
                        CurrentWeapon.CachedTransform.localEulerAngles = Vector3.forward * 180;
                    }

                    if (prevState != GameState.RetryByAD)
                    {
                        // After a pause, the delay is 3 / 3 = 1 second, matching the visible
                        // countdown; otherwise the weapon is enabled at once.
                        float delay = prevState == GameState.Pause ? delayAfterPauseAndRetry / timerScale : 0;
                        EnableWeapon(true, delay);
                    }

                    break;
                }

            case GameState.Result:
            case GameState.MissionCompleted:
                { 
                    EnableWeapon(false, 0);                     
                    break;
                }

            case GameState.RetryByAD:
                {
                    EnableWeapon(false, 0);   
                    break;
                }
        }
    }

    private void EnableWeapon(bool isEnable, float delay = 0)
    {
        // With no delay, the change applies immediately and input is left alone.
        if (delay == 0)
        {
            CurrentWeapon.Enable(isEnable);
        }
        else
        {
            // Input is blocked for the length of the delay so the player can't act before the gun
            // is live again; InputEnable must pair with this call. A game paused again meanwhile
            // keeps the gun off.
            GUIManager.InputDisable(this);
            SingletonMonoBehaviour<Scheduler>.Instance.CallMethodWithDelay(this, () =>
            {
                CurrentWeapon.Enable(isEnable && SingletonMonoBehaviour<GameManager>.Instance.CurrentGameState == GameState.Game);
                GUIManager.InputEnable(this);
            }, delay);

        }


    }

    /// <summary>
    /// Stops the weapon, then shows the reward popup only if the star count beat the mission's last
    /// result. Otherwise it moves straight to MissionCompleted for 3 stars, or to Result.
    /// </summary>
    public void OpenMissionReward()
    {
        EnableWeapon(false);
        int starCount = SingletonMonoBehaviour<MissionManager>.Instance.CurrentMission.GetCurrentStarCount();
        if (starCount > SingletonMonoBehaviour<MissionManager>.Instance.CurrentMission.LastStarCount)
        {
            MissionRewardPopup popup = GUIManager.ShowPopup(PopupType.MissionReward) as MissionRewardPopup;
            if (popup != null)
            {
                popup.StarCount = starCount;
                popup.InitPopup(X2PopupType.Mission);
            }
        }
        else
        {
            SingletonMonoBehaviour<GameManager>.Instance.CurrentGameState = starCount == 3 ? GameState.MissionCompleted : GameState.Result;
        }
    }

    /// <summary>
    /// Ramps Time.timeScale from 1 to slowMotionTimeScale in 50 steps: with 0.05, each step lowers
    /// it by 0.019, and step 50 reaches 0.05. WaitForSeconds counts scaled time, so multiplying by
    /// the current scale keeps each step about slowMotionStartDuration / 50 real seconds. The hold
    /// is scaled the same way. Input stays blocked until the scale is back to 1, and then the
    /// mission reward opens.
    /// </summary>
    private IEnumerator SlowMotionCoroutine()
    {
        isSlowMotionPlay = true;
        GUIManager.InputDisable(this);
        float count = 50;
        float timeScaleDelta = (1 - slowMotionTimeScale) / count;
        for (int i = 1; i <= count; i++)
        {
            yield return new WaitForSeconds(slowMotionStartDuration / count * Time.timeScale);
            Time.timeScale = 1 - timeScaleDelta * i;
        }

        yield return new WaitForSeconds(slowMotionDuration * Time.timeScale);

        Time.timeScale = 1;
        GUIManager.InputEnable(this);
        isSlowMotionPlay = false;


        OpenMissionReward();
    }

    /// <summary>
    /// Writes only when this round beat the stored best. The flag isn't cleared, so repeated calls
    /// write the same score again.
    /// </summary>
    private void SaveBestScore()
    {
        if (IsNewBestScoreInCurrentRound)
        {
            SingletonMonoBehaviour<ProgressManager>.Instance.BestScore = Score;
            SingletonMonoBehaviour<ProgressManager>.Instance.ShouldViewAlert = true;
        }
    }

    //
    // Callbacks
    //

    private void GameManager_OnGameStateChanged(GameState prevState, GameState nextState)
    {
        // The weapon is tuned before the score and timer logic below, so the weapon is already
        // enabled or disabled when the state is applied.
        TuneCurrentWeapon(prevState, nextState);

        switch (nextState)
        {
            case GameState.Menu:
                {
                    IsFirstWeaponCollision = true;

                    // Leaving a finished or retry state for Menu stores the run's score and
                    // updates the defuse record.
                    if (prevState == GameState.Result || prevState == GameState.RetryByAD)
                    {
                        SingletonMonoBehaviour<ProgressManager>.Instance.LastScore = score;
                        if (SingletonMonoBehaviour<ProgressManager>.Instance.MaxDefuseGunCountPerGame < defuseGunCount)
                        {
                            SingletonMonoBehaviour<ProgressManager>.Instance.MaxDefuseGunCountPerGame = defuseGunCount;
                        }
                    }

                    // Going from the retry offer to Menu in mission mode still opens the mission
                    // reward.
                    if (prevState == GameState.RetryByAD && SingletonMonoBehaviour<LevelManager>.Instance.CurrentGameMode == GameMode.MissionGame)
                    {
                        OpenMissionReward();
                    }

                    break;
                }

            case GameState.Game:
                {
                    isSlowMotionPlay = false;

                    if (prevState == GameState.Menu || prevState == GameState.Missions || prevState == GameState.Result || prevState == GameState.MissionCompleted)
                    {
                        // A new run resets the score only when it comes from Menu, Missions or
                        // a result screen; Pause and RetryByAD keep the current score.
                        Score = 0;
                        IsNewBestScoreInCurrentRound = false;
                    }

                    else if (prevState == GameState.RetryByAD)
                    {
                        // Zeroing the field first makes AddBullets land exactly on the start count
                        // and fire its event; static platforms are removed for the retry.
                        bulletsCount = 0;
                        AddBullets(CurrentWeapon.StartBulletsCount);
                        CurrentChunkSpawner.DestroyCurrentChunkComponents(LevelComponentType.StaticPlatform);
                    }

                    // The resume countdown runs only when returning from Pause.
                    IsEnableTimer = prevState == GameState.Pause;

                    break;
                }

            case GameState.Pause:
                {
                    GUIManager.ShowPopup(PopupType.Pause);
                    EnableWeapon(false, 0);
                    break;
                }

            case GameState.RetryByAD:
                {
                    GUIManager.ShowPopup(PopupType.RetryByAD);
                    break;
                }

            case GameState.Result:
            case GameState.MissionCompleted:
                {
                    if (SingletonMonoBehaviour<LevelManager>.Instance.CurrentGameMode == GameMode.MissionGame)
                    {
                        IsFirstWeaponCollision = true;
                    }

                    break;
                }
        }

        // Only fresh runs reload counters and marks; resuming from Pause or RetryByAD keeps them.
        if (nextState == GameState.Game && prevState != GameState.Pause && prevState != GameState.RetryByAD)
        {
            ReloadLevel();
        }

        SaveBestScore();

        // && binds tighter than ||, so the overlay shows in RetryByAD, in Pause, or in Game only
        // while the countdown runs.
        bool isDarkSpriteShouldBeEnable = nextState == GameState.RetryByAD || nextState == GameState.Pause || nextState == GameState.Game && IsEnableTimer;
        darkSprite.gameObject.SetActive(isDarkSpriteShouldBeEnable);
    }

    private void WeaponBase_OnWeaponHeightChange(float currentWeaponHeight)
    {
        // The height is cast to int before dividing: 1499.9 becomes 1499, and 1499 / 500 gives 2.
        // Score only ever rises here.
        int currentScore = (int)currentWeaponHeight / scoreDivider;
        if (Score < currentScore)
        {
            Score = currentScore;
        }
    }

    private void WeaponBase_OnWeaponShot(float angle)
    {
        // Records the largest score gained between two consecutive shots across all games.
        int scoreDelta = score - scoreBeforeTap;
        if (scoreDelta > SingletonMonoBehaviour<ProgressManager>.Instance.MaxScoreDeltaBetweenTaps)
        {
            SingletonMonoBehaviour<ProgressManager>.Instance.MaxScoreDeltaBetweenTaps = scoreDelta;
        }

        scoreBeforeTap = score;
    }

    private void GameManager_OnGamePause(bool isPause)
    {
        // Losing focus pauses only a running game outside tutorials, and not while the mission
        // reward popup is open.
        if (isPause && SingletonMonoBehaviour<GameManager>.Instance.CurrentGameState == GameState.Game && !CurrentWeapon.IsTutorial)
        {
            var curPopup = GUIManager.ActivePopup;
            if (curPopup == null || curPopup.TypePopup != PopupType.MissionReward)
                SingletonMonoBehaviour<GameManager>.Instance.CurrentGameState = GameState.Pause;
        }
    }

    private void BottomLimitCollider_OnWeaponCollision()
    {
        // The first hit on the bottom gives the retry offer and later hits end the round, unless
        // slow motion for mission success is playing.
        if (IsFirstWeaponCollision)
        {
            IsFirstWeaponCollision = false;
            if (!isSlowMotionPlay)
            {
                SingletonMonoBehaviour<GameManager>.Instance.CurrentGameState = GameState.RetryByAD;
            }
        }
        else
        {
            // Later hits end the round only while in Game. In mission mode, the reward flow
            // replaces the Result state.
            if (SingletonMonoBehaviour<GameManager>.Instance.CurrentGameState == GameState.Game && !isSlowMotionPlay)
            {
                if (SingletonMonoBehaviour<LevelManager>.Instance.CurrentGameMode == GameMode.MissionGame)
                {
                    EnableWeapon(false);
                    OpenMissionReward();
                }
                else
                {
                    SingletonMonoBehaviour<GameManager>.Instance.CurrentGameState = GameState.Result;
                }
            }
        }
    }

    private void GameScreen_EnableWeaponAfterTap()
    {
        // Enables the weapon immediately, with no delay and no input block.
        EnableWeapon(true);
    }

    private void MissionBase_OnMissionPerform(MissionType missionType)
    {
        // Every mission completion starts a slow-motion sequence ending in the reward flow.
        StartCoroutine(SlowMotionCoroutine());
    }

    private void GameManager_OnGameFocus(bool isFocus)
    {
        // Saves on focus changes so a new best survives the app being suspended.
        SaveBestScore();
    }

    private void WeaponBase_OnTutorialPlay(bool isPlay, string text, Vector3 weaponPosition)
    {
        // The overlay follows the tutorial's play state directly.
        darkSprite.gameObject.SetActive(isPlay);
    }
}
