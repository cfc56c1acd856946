/*
 * Drives the main menu: it shows the best score and mission level, swaps the proposal panel as
 * ProposalManager reports timer ticks, and routes buttons to other game states, store actions and
 * popups. OnEnable and OnDisable subscribe and unsubscribe the same set of handlers, so events
 * reach the screen only while it is enabled. The bottom buttons stay at zero scale until progress
 * thresholds are met, then slide in after a delay, and that fact is persisted in
 * CustomPlayerPrefs. The check runs at Start and again whenever a proposal or interstitial closes.
 * On Android, a second back press within two seconds exits the app.
 */
using System;
using System.Linq;
using System.Text;
using UnityEngine;


public class MenuScreen : GUIScreen {
    /// <summary>
    /// Window, in seconds for MonoBehaviour.Invoke, after a first Android back press during which a
    /// second press exits; DelayStep clears the pending flag when it runs out.
    /// </summary>
    private const float TIME_FOR_CLOSE_WITH_DOUBLE_BACK_PRESS_ANDROID = 2f;


    [Header("Proposals")]
    [SerializeField]
    GUILayouter proposalsParent;

    [SerializeField]
    GUILayouter proposalsRoot;

    [SerializeField]
    tk2dUIItem proposalButton;

    [SerializeField]
    tk2dUIItem noAdsButton;

    [SerializeField]
    GameObject noAdsObject;

    [Header("UpperBar")]
    [SerializeField]
    tk2dUIItem restorePurchaseButton;

    [Header("LowerBar")]
    [SerializeField]
    tk2dUIItem achivementButton;

    [SerializeField]
    TweenPosition achivementButtonTween;

    [SerializeField]
    GameObject achivementAlertObject;

    [SerializeField]
    tk2dUIItem leaderboardButton;

    [SerializeField]
    TweenPosition leaderboardButtonTween;

    [SerializeField]
    GameObject leaderboardAlertObject;

    [Header("Score")]
    [SerializeField]
    tk2dTextMesh bestScoreLabel;

    [Header("Chellenges")]
    [SerializeField]
    tk2dTextMesh starsLabel;

    [SerializeField]
    GUILayoutCell starsCountRootCell;

    [SerializeField]
    tk2dUIItem chellengesButton;

    [SerializeField]
    TweenPosition chellengesButtonTween;

    [SerializeField]
    GameObject challengesAlertGameObject;

    private ProposalType currentType;

    /// <summary>
    /// The proposal instance now parented under proposalsParent; InitializeProposalWithType
    /// replaces it only when the reported type differs, and handlers check it before calling into
    /// it.
    /// </summary>
    private ProposalBase currentProposal;

    private ProposalManager cachedProposalManager;

    private ProgressManager cachedProgressManager;

    /// <summary>
    /// Per-instance record that the left slide-in already ran; CheckBottomButtons ORs it with
    /// ShouldShowLeftButtons, while the persisted WasLeftButtonsSlide carries the same fact across
    /// sessions.
    /// </summary>
    private bool wasLeftPanelTween;

    private bool wasRightPanelTween;

    /// <summary>
    /// True between a first Android back press and the DelayStep call that follows it; a back press
    /// while it is true exits the app.
    /// </summary>
    private bool isNeedQuitApp;

    /// <summary>
    /// Fetches the singleton lazily and reuses it; Unity's overloaded null check also refetches if
    /// the cached object was destroyed.
    /// </summary>
    private ProposalManager CachedProposalManager {
        get {
            if (cachedProposalManager == null) {
                cachedProposalManager = SingletonMonoBehaviour<ProposalManager>.Instance;
            }
            return cachedProposalManager;
        }
    }

    private ProgressManager CachedProgressManager {
        get {
            if (cachedProgressManager == null) {
                cachedProgressManager = SingletonMonoBehaviour<ProgressManager>.Instance;
            }
            return cachedProgressManager;
        }
    }

    /// <summary>
    /// Before the leaderboard screen has ever been opened, the badge shows once at least 3 battles
    /// are played (BattleCount 2 hides it, 3 shows it); after that it follows
    /// ProgressManager.ShouldViewAlert.
    /// </summary>
    private bool ShouldEnableAlert {
        get {
            if (SingletonMonoBehaviour<ProgressManager>.Instance.WasLeaderboardScreenOpened) {
                return SingletonMonoBehaviour<ProgressManager>.Instance.ShouldViewAlert;
            } else {
                return SingletonMonoBehaviour<ProgressManager>.Instance.BattleCount >= 3;
            }
        }
    }

    /// <summary>
    /// The achievement and leaderboard buttons need a one-shot game played and a BattleCount of at
    /// least 3.
    /// </summary>
    private bool ShouldShowLeftButtons {
        get {
            return CachedProgressManager.WasOneShootGame && !(CachedProgressManager.BattleCount < 3);
        }
    }

    /// <summary>
    /// Both limits must hold: a best score of 120 after only 4 battles still keeps the challenges
    /// button hidden.
    /// </summary>
    private bool ShouldShowRightButtons {
        get {
            return (CachedProgressManager.BestScore >= 100) && (CachedProgressManager.BattleCount >= 5);
        }
    }

    /// <summary>
    /// Persisted under a fixed key, so once the slide-in has run, later sessions start these
    /// buttons at full size instead of sliding them again.
    /// </summary>
    private bool WasLeftButtonsSlide {
        get {
            return CustomPlayerPrefs.GetBool("left_buttons_slide");
        }

        set {
            CustomPlayerPrefs.SetBool("left_buttons_slide", value);
        }
    }

    private bool WasRightButtonsSlide {
        get {
            return CustomPlayerPrefs.GetBool("right_buttons_slide");
        }

        set {
            CustomPlayerPrefs.SetBool("right_buttons_slide", value);
        }
    }

    /// <summary>
    /// Runs once, after the first OnEnable has subscribed the handlers, so anything
    /// ChangeProposalTime raises through ProposalTimeChange or OnProposalShow already reaches this
    /// screen.
    /// </summary>
    private void Start() {
        CachedProposalManager.ChangeProposalTime();
        InitializeStarsCountLabel();
        CheckBottomButtons();
    }

    /// <summary>
    /// The best-score label, no-ads button and three badges are refreshed on every activation,
    /// because their values can change while the screen is hidden.
    /// </summary>
    private void OnEnable() {
        SingletonMonoBehaviour<AudioManager>.Instance.PlayAudioWithKey("BUTTON_ACHIVEMENTS_SCREEN", null);

        proposalButton.OnClick += ButtonProposal_OnClick;
        ProposalManager.ProposalTimeChange += ProposalManager_ProposalTimeChange;
        FreeChestPopup.OpenProposal += FreeChestPopup_OpenProposal;
        noAdsButton.OnClick += NoAdsButton_OnClick;
        ProposalManager.OnProposalShow += ProposalManager_OnProposalShow;
        AdvertisingManager.OnInterstitialShow += AdvertisingManager_OnInterstitialShow;

        achivementButton.OnClick += AchivementButton_OnClick;
        restorePurchaseButton.OnClick += RestorePurchaseButton_OnClick;
        leaderboardButton.OnClick += LeaderboardButton_OnClick;

        chellengesButton.OnClick += ChellengesButton_OnClick;
        GameManager.OnGameStateChanged += GameManager_OnGameStateChanged;

        ShopManager.OnPurchaseSuccessful += ShopManager_OnPurchaseSuccessful;
        ProgressManager.OnGunAdd += ProgressManager_OnGunAdd;

        GUIManager.OnAndroidBackPressedAtScreen += GUIManager_OnAndroidBackPressedAtScreen;
        StringBuilder builder = new StringBuilder ();
        builder.Append (SingletonMonoBehaviour<LocalisationManager>.Instance.GetTextByKey (LocalizationKeys.BEST_SCORE));
        builder.Append (SingletonMonoBehaviour<ProgressManager>.Instance.BestScore);
        bestScoreLabel.text = builder.ToString ();
        CheckNoAdsButton();
        // The leaderboard badge uses the battle-count rule in ShouldEnableAlert; the achievement
        // and challenge badges read their flags straight from ProgressManager.
        leaderboardAlertObject.SetActive(ShouldEnableAlert);
        achivementAlertObject.SetActive(SingletonMonoBehaviour<ProgressManager>.Instance.ShouldViewAlertOnAchievementButton);
        challengesAlertGameObject.SetActive(SingletonMonoBehaviour<ProgressManager>.Instance.ShouldViewAlertOnChellengesButton);
    }

    private void OnDisable() {
        proposalButton.OnClick -= ButtonProposal_OnClick;
        ProposalManager.ProposalTimeChange -= ProposalManager_ProposalTimeChange;
        FreeChestPopup.OpenProposal -= FreeChestPopup_OpenProposal;
        noAdsButton.OnClick -= NoAdsButton_OnClick;
        ProposalManager.OnProposalShow -= ProposalManager_OnProposalShow;
        AdvertisingManager.OnInterstitialShow -= AdvertisingManager_OnInterstitialShow;

        chellengesButton.OnClick -= ChellengesButton_OnClick;
        achivementButton.OnClick -= AchivementButton_OnClick;
        restorePurchaseButton.OnClick -= RestorePurchaseButton_OnClick;
        leaderboardButton.OnClick -= LeaderboardButton_OnClick;
        GameManager.OnGameStateChanged -= GameManager_OnGameStateChanged;

        ShopManager.OnPurchaseSuccessful -= ShopManager_OnPurchaseSuccessful;
        ProgressManager.OnGunAdd -= ProgressManager_OnGunAdd;

        GUIManager.OnAndroidBackPressedAtScreen -= GUIManager_OnAndroidBackPressedAtScreen;

        // Input is re-enabled here because a pending slide-in disables it and restores it only
        // from its delayed callback, which does nothing once the screen is inactive.
        GUIManager.InputEnable(this);

    }

    /// <summary>
    /// Replaces the proposal under proposalsParent with the prefab of the given type. A call that
    /// repeats the current type does nothing, so the per-tick ProposalTimeChange event does not
    /// rebuild the panel. When there is no prefab for the type, the old panel is removed and the
    /// proposal button is hidden.
    /// </summary>
    private void InitializeProposalWithType(ProposalType type) {

        if (currentProposal == null || currentProposal.Type != type) {

            ProposalBase proposal = CachedProposalManager.GetProposalPrefabWithType(type);


            if (proposal != null) {
                proposalButton.gameObject.SetActive(true);

                if (currentProposal != null) {
                    // The cell is collapsed first because Destroy takes effect only at the end of
                    // the frame, so the layout rebuilt below would otherwise still reserve space
                    // for the old proposal.
                    currentProposal.ProposalRootCell.SizeValue = 0;
                    Destroy(currentProposal.gameObject);
                }

                currentProposal = Instantiate(proposal, proposalsParent.transform);
                currentProposal.transform.localPosition = Vector3.zero;
                currentProposal.ReloadProposal();
                // The layouter is reset and re-initialized so that it picks up the new child's
                // cell before the outer root recomputes its layout.
                proposalsParent.ResetLayouter();
                proposalsParent.Initialize();
                proposalsRoot.UpdateLayout();
            }
            else {
                if (currentProposal != null) {
                    currentProposal.ProposalRootCell.SizeValue = 0;
                    Destroy(currentProposal.gameObject);
                }
                proposalsParent.UpdateLayout();
                proposalButton.gameObject.SetActive(false);
            }
        }
    }

    /// <summary>
    /// The stars cell gets 15 units per character of the level text, so level 7 gives 15 and level
    /// 12 gives 30.
    /// </summary>
    private void InitializeStarsCountLabel() {
        starsLabel.text = SingletonMonoBehaviour<MissionManager>.Instance.MissionLevel.ToString();
        starsCountRootCell.SizeValue = 15 * starsLabel.text.Length;
    }

    /// <summary>
    /// The achievement and leaderboard buttons (left) and the challenges button (right) are kept at
    /// zero scale until their slide-in has run. When a side's show rule holds, input is blocked.
    /// After a Scheduler delay of 1, the tweens play from their start state, the badges turn on and
    /// the persisted flags are set, which lets the buttons appear right after an overlay closes.
    /// </summary>
    private void CheckBottomButtons() {

        if (!WasLeftButtonsSlide) {
            achivementButton.transform.localScale = Vector3.zero;
            leaderboardButton.transform.localScale = Vector3.zero;

            if (ShouldShowLeftButtons || wasLeftPanelTween) {
                GUIManager.InputDisable(this);
                SingletonMonoBehaviour<Scheduler>.Instance.CallMethodWithDelay(this, () => {

                    // The screen may have been disabled during the delay; in that case nothing
                    // runs here, and OnDisable has already restored input.
                    if (isActiveAndEnabled) {
                        GUIManager.InputEnable(this);

                        achivementButtonTween.SetBeginStateImmediately();
                        achivementButton.transform.localScale = Vector3.one;
                        achivementButtonTween.enabled = true;
                        achivementAlertObject.SetActive(true);

                        leaderboardButtonTween.SetBeginStateImmediately();
                        leaderboardButton.transform.localScale = Vector3.one;
                        leaderboardButtonTween.enabled = true;
                        leaderboardAlertObject.SetActive(true);

                        WasLeftButtonsSlide = true;
                        wasLeftPanelTween = true;
                    }
                }, 1);
            }
        }

        if (!WasRightButtonsSlide) {

            chellengesButton.transform.localScale = Vector3.zero;

            if (ShouldShowRightButtons || wasRightPanelTween) {
                GUIManager.InputDisable(this);
                SingletonMonoBehaviour<Scheduler>.Instance.CallMethodWithDelay(this, () => {
                    if (isActiveAndEnabled) {
                        GUIManager.InputEnable(this);

                        chellengesButtonTween.SetBeginStateImmediately();
                        chellengesButton.transform.localScale = Vector3.one;
                        chellengesButtonTween.enabled = true;
                        challengesAlertGameObject.SetActive(true);

                        WasRightButtonsSlide = true;
                        wasRightPanelTween = true;
                    }
                }, 1);
            }
        }
    }

    /// <summary>
    /// The no-ads button is turned off once NoAdsBought is true; nothing in this screen turns it
    /// back on.
    /// </summary>
    private void CheckNoAdsButton() {
        if (CachedProgressManager.NoAdsBought) {
            noAdsButton.enabled = false;
            noAdsObject.gameObject.SetActive(false);
        }
    }

    #region Handlers events

    #region ButtonsClickHandlers

    private void ChellengesButton_OnClick() {
        SingletonMonoBehaviour<GameManager>.Instance.CurrentGameState = GameState.Missions;
        SingletonMonoBehaviour<AudioManager>.Instance.PlayAudioWithKey("BUTTON_LEADERBOARD_SCREEN");
    }

    /// <summary>
    /// The button stays off for half a second after a tap, so rapid taps cannot open the proposal
    /// repeatedly.
    /// </summary>
    private void ButtonProposal_OnClick() {
        if (currentProposal) {
            currentProposal.OpenProposal();
            proposalButton.enabled = false;
            SingletonMonoBehaviour<Scheduler>.Instance.CallMethodWithDelay(this, () => { proposalButton.enabled = true; }, 0.5f);
        }
    }

    /// <summary>
    /// ProposalManager raises this with the remaining-time text and a type; the panel is swapped
    /// first so that the timer text lands on the panel of that type.
    /// </summary>
    private void ProposalManager_ProposalTimeChange(string time, ProposalType type) {
        InitializeProposalWithType(type);
        if (currentProposal) {
            currentProposal.UpdateTimer(time);
        }

    }

    /// <summary>
    /// Any added gun lights the challenges badge, whatever its type.
    /// </summary>
    private void ProgressManager_OnGunAdd(GunType gunType) {
        challengesAlertGameObject.SetActive(true);
    }

    /// <summary>
    /// Without a network, only the no-internet popup appears; a failed restore is just logged and
    /// shows no popup.
    /// </summary>
    private void RestorePurchaseButton_OnClick() {
        if (Application.internetReachability == NetworkReachability.NotReachable) {
            GUIManager.ShowPopupOver(PopupType.NoInternet);
        } else {
            SingletonMonoBehaviour<ShopManager>.Instance.RestoreStorePurchases((bool success) => {
                if (success) {
                    GUIManager.ShowPopup(PopupType.Restore);
                } else {
                    CustomDebug.Log("popup call restoring failed!!!");
                }
            });
        }
    }

    private void AchivementButton_OnClick() {

        SingletonMonoBehaviour<AudioManager>.Instance.PlayAudioWithKey("BUTTON_ACHIVEMENTS_SCREEN");
        SingletonMonoBehaviour<GameManager>.Instance.CurrentGameState = GameState.Achivements;
    }

    private void LeaderboardButton_OnClick() {
        if (Application.internetReachability == NetworkReachability.NotReachable) {
            GUIManager.ShowPopupOver(PopupType.NoInternet);
        } else {
            SingletonMonoBehaviour<AudioManager>.Instance.PlayAudioWithKey("BUTTON_LEADERBOARD_SCREEN");
            SingletonMonoBehaviour<GameManager>.Instance.CurrentGameState = GameState.LeaderBoard;
        }
    }

    #endregion

    private void GameManager_OnGameStateChanged(GameState prevState, GameState newState) {
        if (newState == GameState.Menu) {
            // The same localized prefix and number that OnEnable sets.
            bestScoreLabel.text = SingletonMonoBehaviour<LocalisationManager>.Instance.GetTextByKey(LocalizationKeys.BEST_SCORE) + SingletonMonoBehaviour<ProgressManager>.Instance.BestScore;
        }
    }

    /// <summary>
    /// The chest date is stamped with ProposalManager's DateTimeNowWithOffSet rather than the plain
    /// system clock before the current proposal opens.
    /// </summary>
    private void FreeChestPopup_OpenProposal() {
        SingletonMonoBehaviour<ProgressManager>.Instance.LastTimerChestDate = CachedProposalManager.DateTimeNowWithOffSet;
        if (currentProposal != null) {
            currentProposal.OpenProposal();
        }
    }

    /// <summary>
    /// The purchase callback is empty; the screen updates through ShopManager_OnPurchaseSuccessful,
    /// which hides the banner and reruns CheckNoAdsButton.
    /// </summary>
    private void NoAdsButton_OnClick() {

        StoreItem storeItem = SingletonMonoBehaviour<ShopManager>.Instance.StoreItems.Find((item) => item.ShopItemID == "removeads");
        storeItem.Buy((isPurchased) => { });
    }

    /// <summary>
    /// Either the remove-ads item or any subscription item counts as removing ads; restored
    /// purchases are handled the same way, since isRestored is never read.
    /// </summary>
    private void ShopManager_OnPurchaseSuccessful(StoreItem shopItem, bool isRestored) {
        if (shopItem.ShopItemID == "removeads" || shopItem is SubscriptionStoreItem) {
            SingletonMonoBehaviour<AdvertisingManager>.Instance.HideBanner();
            CheckNoAdsButton();
        }
    }

    /// <summary>
    /// Only a proposal closing (isShow false) reruns the bottom-button check, so a slide-in waits
    /// until the overlay is gone.
    /// </summary>
    private void ProposalManager_OnProposalShow(bool isShow) {
        if (!isShow) {
            CheckBottomButtons();
        }
    }

    /// <summary>
    /// The same close-only rule applies to interstitials.
    /// </summary>
    private void AdvertisingManager_OnInterstitialShow(bool isShow) {
        if (!isShow) {
            CheckBottomButtons();
        }
    }

    /// <summary>
    /// Each press queues DelayStep two seconds later. For example, a press at 0 s sets the flag; a
    /// press at 1.5 s finds it set and calls exitGame on the current Android activity. A press at
    /// 2.5 s instead finds the flag cleared and starts a new window.
    /// </summary>
    private void GUIManager_OnAndroidBackPressedAtScreen() {
        Invoke(nameof(DelayStep), TIME_FOR_CLOSE_WITH_DOUBLE_BACK_PRESS_ANDROID);
        if (isNeedQuitApp) {
            #region AndroidPlugin.ExitGame()

            var unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
            var currentActivity = unityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
            currentActivity.Call("exitGame");

            #endregion
        } else {
            isNeedQuitApp = true;
        }
    }

    private void DelayStep () {
        isNeedQuitApp = false;
    }
    #endregion
}
