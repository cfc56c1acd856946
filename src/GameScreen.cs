/*
 * Drives the in-battle HUD: it forwards fire-button presses as static events, pauses the game from
 * the menu button or Android back, and shows the first-battle tutorial and the tap-to-start
 * layout. It also plays two kinds of sliding popups. Feedback texts queue in feedbackList and play
 * one at a time through the ShowFeedback coroutine, which chains itself until the list is empty.
 * Mission progress is shown by ShowMissionProgress, started from Start in mission mode and from
 * each star event, and later hidden by HideMissionProgress from the colour control's show
 * callback. The two flows share isFeedbackPlay and isProgressPlay so they do not overlap on
 * screen.
 */
using System;
using System.Collections;
using System.Collections.Generic;

using UnityEngine;

using Spine.Unity;

using AnimationState = Spine.AnimationState;
using Spine;

public class GameScreen : GUIScreen
{
    #region Inspector

    [Header("The screen settings:")]
    [SerializeField]
    private tk2dUIItem buttonMenu;

    [SerializeField]
    private tk2dUIItem fireButton;

    [Header("Feedback")]
    [SerializeField]
    private tk2dTextMesh feedbackText;

    [SerializeField]
    private TweenPosition showFeedback;

    [SerializeField]
    private TweenPosition deselerationFeedback;

    [SerializeField]
    private TweenPosition hideFeedback;

    [SerializeField]
    private float feedbackDelay;

    [SerializeField]
    private float feedbackOffsetByCenter;

    [Header("Foreground")]
    [SerializeField]
    private GameObject foregroundObject;

    [Header("Tutorial")]
    [SerializeField]
    private GameObject tutorialGameObject;

    [SerializeField]
    private GameObject tutorialTapToStartGameObject;

    [SerializeField]
    private GameObject tutorialHandGameObject;

    [SerializeField]
    private tk2dTextMesh tutorialLabel;

    [SerializeField]
    private SkeletonAnimation tutorialAnimation;

    [SerializeField]
    private GameObject tapToStartLayout;

    [Header("Missions")]
    [SerializeField]
    private Transform missionEffectTransform;

    [SerializeField]
    private GUIControl missionColorControl;

    [SerializeField]
    private TweenPosition missionShowTween;

    [SerializeField]
    private TweenPosition missionHideTween;

    private GameManager currentGameManager;

    private ProgressManager cachedProgressManager;

    private GUIMissionProgressBar missionProgressBar;

    #endregion

    /// <summary>
    /// Pending feedback texts; index 0 is the one on screen, and ShowFeedback removes it when its
    /// animation ends.
    /// </summary>
    private List<string> feedbackList = new List<string>();

    /// <summary>
    /// True while a feedback run owns the popup. ShowMissionProgress also claims it outside mission
    /// mode, and the hide callback in HideMissionProgress clears it.
    /// </summary>
    private bool isFeedbackPlay = false;

    /// <summary>
    /// Set from the start of ShowMissionProgress to the end of that frame; ShowFeedback checks it
    /// and waits one second before animating.
    /// </summary>
    private bool isProgressPlay = false;

    /// <summary>
    /// Handle of the latest feedback coroutine, kept so ShowMissionProgress can stop it in mission
    /// mode.
    /// </summary>
    private Coroutine feedbackCoroutine;

    #region Event

    /// <summary>
    /// Static, so listeners need no reference to the screen; FireButton_OnDown raises it on every
    /// press.
    /// </summary>
    public static event Action OnFireButtonDown;

    public static event Action OnFireButtonUp;

    /// <summary>
    /// Raised only on the press that dismisses the tap-to-start layout.
    /// </summary>
    public static event Action EnableWeaponAfterTap;

    #endregion

    #region Accessors

    /// <summary>
    /// Resolves the singleton on first use and caches it; later reads return the cached reference
    /// while it is non-null.
    /// </summary>
    private GameManager CurrentGameManager
    {
        get
        {
            if (currentGameManager == null)
            {
                currentGameManager = SingletonMonoBehaviour<GameManager>.Instance;
            }

            return currentGameManager;
        }
    }

    private ProgressManager CachedProgressManager
    {
        get
        {
            if (cachedProgressManager == null)
            {
                cachedProgressManager = SingletonMonoBehaviour<ProgressManager>.Instance;
            }

            return cachedProgressManager;
        }
    }

    /// <summary>
    /// Fetched from this same GameObject on first use, so the screen needs a GUIMissionProgressBar
    /// component beside it.
    /// </summary>
    private GUIMissionProgressBar MissionProgressBar
    {
        get
        {
            if (missionProgressBar == null)
            {
                missionProgressBar = this.GetComponent<GUIMissionProgressBar>();
            }

            return missionProgressBar;
        }
    }

    #endregion

    #region Cache methods

    /// <summary>
    /// Tweens are reset here before the coroutine shows the panel, so that the panel starts hidden
    /// when no mission is shown.
    /// </summary>
    private void Start()
    {
        // Sets the feedback tween offsets and clears the playing flag before anything can queue
        // feedback.
        FeedbackStart();

        missionShowTween.SetEndStateImmediately();
        missionColorControl.HideImmediately();

        if (this.isActiveAndEnabled && SingletonMonoBehaviour<LevelManager>.Instance.CurrentGameMode == GameMode.MissionGame)
        {
            StartCoroutine(ShowMissionProgress());
        }

        // A battle count of zero marks the first battle. The tutorial panel opens with its
        // tap-to-start prompt but without the hand, which WeaponBase_OnTutorialPlay turns on
        // later.
        if (SingletonMonoBehaviour<ProgressManager>.Instance.BattleCount == 0)
        {
            tutorialGameObject.gameObject.SetActive(true);
            tutorialHandGameObject.gameObject.SetActive(false);
            tutorialTapToStartGameObject.gameObject.SetActive(true);
        }
        else
        {
            tutorialGameObject.gameObject.SetActive(false);
        }

        // Start runs after the first OnEnable, so on that first activation this line overrides the
        // first-battle hiding of the menu button done in OnEnable.
        buttonMenu.gameObject.SetActive(!SingletonMonoBehaviour<LevelManager>.Instance.CurrentLevel.CurrentWeapon.IsTutorial);

        foregroundObject.gameObject.SetActive(false);

        tapToStartLayout.gameObject.SetActive(false);
    }

    private void OnEnable()
    {
        // Every subscription here is undone in OnDisable. Most of these events are static, so a
        // missing removal would keep calling this screen after it is disabled.
        buttonMenu.OnClick += ButtonMenu_OnClick;
        GUIManager.OnAndroidBackPressedAtScreen += ButtonMenu_OnClick;

        fireButton.OnDown += FireButton_OnDown;
        fireButton.OnUp += FireButton_OnUp;

        GameManager.OnGameStateChanged += GameManager_OnGameStateChanged;
        WeaponBase.OnTutorialPlay += WeaponBase_OnTutorialPlay;
        MissionBase.OnStarObtaining += MissionBase_OnStarObtaining;

        if (SingletonMonoBehaviour<ProgressManager>.Instance.BattleCount == 0)
        {
            buttonMenu.gameObject.SetActive(false);
        }
    }

    private void OnDisable()
    {
        buttonMenu.OnClick -= ButtonMenu_OnClick;
        GUIManager.OnAndroidBackPressedAtScreen -= ButtonMenu_OnClick;

        fireButton.OnDown -= FireButton_OnDown;
        fireButton.OnUp -= FireButton_OnUp;

        GameManager.OnGameStateChanged -= GameManager_OnGameStateChanged;
        MissionBase.OnStarObtaining -= MissionBase_OnStarObtaining;

        WeaponBase.OnTutorialPlay -= WeaponBase_OnTutorialPlay;
    }

    #endregion

    #region Custom methods

    /// <summary>
    /// Starts a run when none is playing, queuing the text and animating the head of the list.
    /// During a run the text is appended only when addToStack is true and is otherwise dropped; for
    /// example, two quick calls without addToStack show only the first text.
    /// </summary>
    public void AddFeedback(string text, bool addToStack = false)
    {
        if (!isFeedbackPlay)
        {
            isFeedbackPlay = true;

            feedbackList.Add(text);

            feedbackCoroutine = StartCoroutine(ShowFeedback(feedbackList.FirstObject()));
        }
        else if (addToStack)
        {
            feedbackList.Add(text);
        }
    }

    private IEnumerator ShowFeedback(string text = "")
    {
        if (isProgressPlay)
        {
            yield return new WaitForSeconds(1);
        }

        // Shows the head of the list, which is the entry this run removes at the end.
        feedbackText.text = feedbackList.FirstObject();

        // All three tweens are snapped to their begin states, so a new run starts from the left
        // offset even if the previous one was cut short.
        hideFeedback.SetBeginStateImmediately();

        showFeedback.SetBeginStateImmediately();
        deselerationFeedback.SetBeginStateImmediately();

        // The phases run back to back: slide in for showFeedback.duration, drift across the centre
        // for feedbackDelay, then slide out for hideFeedback.duration. Each text therefore stays
        // up for the sum of the three.
        showFeedback.SetEndState();

        yield return new WaitForSeconds(showFeedback.duration);

        deselerationFeedback.SetEndState();

        yield return new WaitForSeconds(feedbackDelay);

        hideFeedback.SetEndState();

        yield return new WaitForSeconds(hideFeedback.duration);

        // Drops the shown text, then either chains a new coroutine for the next text or releases
        // the flag when the queue is empty.
        if (feedbackList.Count != 0)
        {
            feedbackList.RemoveAt(0);
        }

        if (feedbackList.Count != 0)
        {
            feedbackCoroutine = StartCoroutine(ShowFeedback(feedbackList.FirstObject()));
        }
        else
        {
            isFeedbackPlay = false;
        }
    }

    /// <summary>
    /// Runs the mission panel's show animation. In mission mode it cuts off any feedback run at
    /// once. In other modes it polls every 0.1 s until the run ends and then claims isFeedbackPlay
    /// itself, so AddFeedback drops new texts until the hide callback clears the flag.
    /// </summary>
    private IEnumerator ShowMissionProgress(bool isCompleted = false)
    {
        isProgressPlay = true;

        if (SingletonMonoBehaviour<LevelManager>.Instance.CurrentGameMode == GameMode.MissionGame)
        {
            if (isFeedbackPlay)
            {
                // Stops the live feedback coroutine; clearing the list and the flag lets the next
                // feedback start afresh.
                StopCoroutine(feedbackCoroutine);

                hideFeedback.SetEndState();

                feedbackList.Clear();

                isFeedbackPlay = false;
            }
        }
        else
        {
            if (isFeedbackPlay)
            {
                while (true)
                {
                    yield return new WaitForSeconds(0.1f);

                    if (!isFeedbackPlay)
                    {
                        isFeedbackPlay = true;
                        break;
                    }
                }
            }
        }

        // Refreshes the bar from the current mission before the panel slides in.
        MissionProgressBar.SetProgress(SingletonMonoBehaviour<MissionManager>.Instance.CurrentMission);

        missionShowTween.SetBeginStateImmediately();

        missionShowTween.SetEndState();

        // A completed mission, meaning the third star, stops the colour control's running
        // coroutines and shows it immediately. It also plays this star sound on top of the
        // per-count sound from MissionBase_OnStarObtaining.
        if (isCompleted)
        {
            missionColorControl.StopAllCoroutines();
            missionColorControl.ShowImmediately();

            missionHideTween.SetBeginStateImmediately();

            SingletonMonoBehaviour<AudioManager>.Instance.PlayAudioWithKey("MISSIONS_STAR");
        }

        // Hiding is chained to the end of the colour control's show. It is skipped if the screen
        // was disabled in the meantime, because StartCoroutine cannot run on an inactive
        // component.
        missionColorControl.Show((control) =>
        {
            if (this.isActiveAndEnabled)
            {
                StartCoroutine(HideMissionProgress(isCompleted));
            }
        });

        // isProgressPlay stays set until the end of this frame, so only feedback started in that
        // window waits in ShowFeedback.
        yield return new WaitForEndOfFrame();

        isProgressPlay = false;
    }

    /// <summary>
    /// After half a second the show tween is snapped to its end and played back to its begin state,
    /// sliding the panel out while the colour control hides.
    /// </summary>
    private IEnumerator HideMissionProgress(bool isCompleted = false)
    {
        yield return new WaitForSeconds(0.5f);

        missionShowTween.SetEndStateImmediately();
        missionShowTween.SetBeginState();

        missionColorControl.Hide((hideControl) =>
        {
            // Releases the flag claimed by ShowMissionProgress so that feedback can play again.
            isFeedbackPlay = false;
        });
    }

    #endregion

    #region Inner methods

    /// <summary>
    /// Places the three feedback tweens on one path. With feedbackOffsetByCenter 50, the text
    /// slides in to x -50, drifts from -50 to 50 over feedbackDelay, then leaves from 50.
    /// </summary>
    private void FeedbackStart()
    {
        isFeedbackPlay = false;

        showFeedback.endPosition.x = -feedbackOffsetByCenter;
        deselerationFeedback.beginPosition.x = -feedbackOffsetByCenter;
        deselerationFeedback.duration = feedbackDelay;
        deselerationFeedback.endPosition.x = feedbackOffsetByCenter;
        hideFeedback.beginPosition.x = feedbackOffsetByCenter;
    }

    #endregion

    #region Game methods

    private void ButtonMenu_OnClick()
    {
        // Shared by the menu button and Android back. It only pauses from the Game state, so a
        // back press in any other state does nothing here.
        if (buttonMenu.isActiveAndEnabled && CurrentGameManager.CurrentGameState == GameState.Game)
        {
            CurrentGameManager.CurrentGameState = GameState.Pause;
        }
    }

    private void FireButton_OnDown()
    {
        // Listeners hear every press, including the one that dismisses tap-to-start.
        if (OnFireButtonDown != null)
        {
            OnFireButtonDown();
        }

        // The layout appears after returning to play from a retry, a result or a completed
        // mission. The first press removes it and re-enables the weapon through
        // EnableWeaponAfterTap.
        if (tapToStartLayout.activeInHierarchy)
        {
            tapToStartLayout.SetActive(false);

            if (EnableWeaponAfterTap != null)
            {
                EnableWeaponAfterTap();
            }
        }
    }

    private void FireButton_OnUp()
    {
        if (OnFireButtonUp != null)
        {
            OnFireButtonUp();
        }
    }

    #endregion

    #region Game events

    private void GameManager_OnGameStateChanged(GameState prevState, GameState nextState)
    {
        // Outside the Game state the menu button is hidden by zero scale rather than deactivation,
        // so it stays enabled and ButtonMenu_OnClick relies on its state check.
        buttonMenu.gameObject.transform.localScale = nextState == GameState.Game ? Vector3.one : Vector3.zero;

        if (nextState == GameState.Game)
        {
            if (prevState == GameState.RetryByAD || prevState == GameState.Result || prevState == GameState.MissionCompleted)
            {
                tapToStartLayout.gameObject.SetActive(true);
            }
        }
    }

    /// <summary>
    /// isPlay toggles the whole tutorial panel, while the hand is always turned on. A null text
    /// hides the tap-to-start prompt and leaves the label unchanged.
    /// </summary>
    private void WeaponBase_OnTutorialPlay(bool isPlay, string text, Vector3 weaponPosition)
    {
        tutorialGameObject.gameObject.SetActive(isPlay);

        tutorialHandGameObject.gameObject.SetActive(true);

        if (text != null)
        {
            tutorialLabel.text = text;

            tutorialTapToStartGameObject.gameObject.SetActive(true);
        }
        else
        {
            tutorialTapToStartGameObject.gameObject.SetActive(false);
        }

        // Puts the animation on the half of the screen opposite the weapon. On a 1080-pixel-wide
        // screen, a weapon projected at x 800 lies past 540, so the animation moves to local x
        // -270.
        if (SingletonMonoBehaviour<GameManager>.Instance.CachedCameraController.CachedCamera.WorldToScreenPoint(weaponPosition).x > Screen.width / 2.0f)
        {
            tutorialAnimation.transform.localPosition = Vector3.left * Screen.width / 4.0f;
        }
        else
        {
            tutorialAnimation.transform.localPosition = Vector3.right * Screen.width / 4.0f;
        }
    }

    /// <summary>
    /// Three stars count as a completed mission. Counts outside 1 to 3 still show progress but play
    /// no star sound.
    /// </summary>
    private void MissionBase_OnStarObtaining(int count)
    {
        if (this.isActiveAndEnabled)
        {
            StartCoroutine(ShowMissionProgress(count == 3));
        }

        if (count == 1)
        {
            SingletonMonoBehaviour<AudioManager>.Instance.PlaySingleAudioWithKey("MISSIONS_STAR_1");
        }
        else if (count == 2)
        {
            SingletonMonoBehaviour<AudioManager>.Instance.PlaySingleAudioWithKey("MISSIONS_STAR_2");
        }
        else if (count == 3)
        {
            SingletonMonoBehaviour<AudioManager>.Instance.PlaySingleAudioWithKey("MISSIONS_STAR_3");
        }
    }

    #endregion
}
