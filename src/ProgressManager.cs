/*
 * Keeps the player's long-lived progress in CustomPlayerPrefs and turns gameplay events into
 * counters, achievement progress and analytics milestones. Almost every property reads or writes
 * one stored key, so values last across launches and no in-memory copy needs saving, apart from
 * the opened-gun list, which is cached after its first read. OnEnable subscribes handlers to
 * weapon, block, daily-gift and GameManager events. Those handlers bump counters, track the
 * days-in-a-row streak and play time, and call RoundEnd when a round finishes. A server time check
 * runs on enable and on each focus change and sets CurrentTimeState by comparing the device clock
 * with the server clock.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Newtonsoft.Json;
using UnityEngine;
using UnityEngine.Analytics;
using Debug = CustomDebug;
using Object = System.Object;

public class ProgressManager : SingletonMonoBehaviour<ProgressManager>
{
    #region fields

    /// <summary>
    /// Public constant for other code to read; nothing in this class uses it.
    /// </summary>
    public const Int32 NEED_SHARE_COUNT_FOR_GET_WEAPON = 5;

    /// <summary>
    /// Base address of the time service; CheckServerTime appends a build tag made from the
    /// application version.
    /// </summary>
    private const String SERVER_URL = "https://api.time-service.example/v1/info/time?build=";
    /// <summary>
    /// Exact format the server's time string must match for DateTime.ParseExact; any other shape
    /// throws inside the coroutine.
    /// </summary>
    private const String TIME_FORMAT = "yyyy-MM-ddTHH:mm:ss.fffZ";

    [SerializeField]
    private GunType startGunType;

    [Header("Achivements")]
    [SerializeField]
    private Int32 rightNumberOfCoinsPerGame;
    [SerializeField]
    private List<AchivementInfo> infos;

    /// <summary>
    /// Achievements grouped by the integer value of their type, filled once in Start from the
    /// serialized infos list.
    /// </summary>
    private Dictionary<Int32, List<AchivementInfo>> achivementInfos = new Dictionary<int, List<AchivementInfo>>();
    /// <summary>
    /// Lazy cache of the stored gun list; null until OpenedGuns is first read.
    /// </summary>
    private List<GunType> openedGuns;
    /// <summary>
    /// Wall-clock start of the current play stretch; TotalGameMinutes measures elapsed time from
    /// here, and load and unpause reset it.
    /// </summary>
    private DateTime startSessionTime;
    private ContentManager cachedContentManager;

    private TimeSpan cheatedTime;
    /// <summary>
    /// Skew in minutes the device clock may run ahead of the server before CheatedTime marks the
    /// state as Cheated.
    /// </summary>
    private const Int32 userTimeInMinutesOffset = 5;
    /// <summary>
    /// Session totals that send a marketing event when TotalSessionsCount reaches them exactly.
    /// </summary>
    private List<Int32> sessionsCountForAnalytics = new List<Int32>() { 3, 10, 15, 20, 30 };
    /// <summary>
    /// Mission-start totals that send a Unity Analytics event when StartsMissionCount is set to
    /// them.
    /// </summary>
    private List<Int32> missionsStartCountForAnalytics = new List<Int32>() { 1, 10, 30, 50 };
    /// <summary>
    /// Three-star mission totals that send an event, but only when the stored count rises to one of
    /// them.
    /// </summary>
    private List<Int32> compleateMissionsForThreeStarsCounts = new List<Int32>() { 1, 10, 20, 30 };
    /// <summary>
    /// Battle totals that send a marketing event when BattleCount reaches them exactly.
    /// </summary>
    private List<Int32> battlesCountForAnalytics = new List<Int32>() { 1, 3, 7, 15, 30, 60 };
    #endregion fields

    #region events

    /// <summary>
    /// Static, so subscribers need no reference to the instance; AddCoins raises it with the new
    /// total.
    /// </summary>
    public static event Action<Int32> CoinsUpdate;
    /// <summary>
    /// Raised by AddNewGun only when a gun is really new, never for a duplicate.
    /// </summary>
    public static event Action<GunType> OnGunAdd;

    #endregion events

    #region properties

    /// <summary>
    /// Normal or Cheated is set through CheatedTime; Undefined is set directly when the server
    /// check fails or returns null.
    /// </summary>
    public TimeState CurrentTimeState { get; private set; }

    /// <summary>
    /// Difference between the device clock and the server time; setting it always recomputes
    /// CurrentTimeState.
    /// </summary>
    public TimeSpan CheatedTime
    {
        get
        {
            return this.cheatedTime;
        }
        set
        {
            this.cheatedTime = value;
            // Strictly greater than the offset: exactly 5 minutes of skew still counts as Normal.
            // Negative skew (device behind the server) is always Normal.
            if (this.cheatedTime.TotalMinutes > userTimeInMinutesOffset)
            {
                this.CurrentTimeState = TimeState.Cheated;
            }
            else
            {
                this.CurrentTimeState = TimeState.Normal;
            }
        }
    }

    /// <summary>
    /// True if the ad-removal item was bought or a subscription is active; RoundEnd reads it before
    /// showing a banner.
    /// </summary>
    public Boolean NoAdsBought
    {
        get
        {
            return (SingletonMonoBehaviour<ShopManager>.Instance.GetBoughtShopItem("removeads") || SingletonMonoBehaviour<SubscriptionManager>.Instance.IsSubscriptionActive);
        }
    }

    public Boolean WasSuperFoolishPopupClosed
    {
        get
        {
            return CustomPlayerPrefs.GetBool("was_super_foolish_popup_closed", false);
        }
        set
        {
            CustomPlayerPrefs.SetBool("was_super_foolish_popup_closed", value, true);
        }
    }

    public Boolean WasLeaderboardScreenOpened
    {
        get
        {
            return CustomPlayerPrefs.GetBool("was_leaderboard_opened", false);
        }
        set
        {
            CustomPlayerPrefs.SetBool("was_leaderboard_opened", value, true);
        }
    }

    /// <summary>
    /// Parses the stored semicolon-separated integer list on first access, e.g. "0;3" gives guns 0
    /// and 3. An empty string gives an empty list rather than a failed parse of "". The returned
    /// list is the live cache, so callers that add to it directly change what this class sees
    /// without writing storage.
    /// </summary>
    public List<GunType> OpenedGuns
    {
        get
        {
            if (this.openedGuns == null)
            {
                String result = CustomPlayerPrefs.GetString("open_tanks", String.Empty);
                var gunIds = result.Split(';');
                this.openedGuns = new List<GunType>();
                if (!String.IsNullOrEmpty(result))
                {
                    for (Int32 i = 0; i < gunIds.Length; i++)
                    {
                        this.openedGuns.Add((GunType)Convert.ToInt32(gunIds[i]));
                    }
                }
            }
            return this.openedGuns;
        }
    }

    /// <summary>
    /// The setter is private so coin changes from outside go through AddCoins, which also raises
    /// CoinsUpdate.
    /// </summary>
    public Int32 Coins
    {
        get
        {
            return CustomPlayerPrefs.GetInt("coins");
        }
        private set
        {
            CustomPlayerPrefs.SetInt("coins", value);
        }
    }

    public PopupType LastSubscriptionPopupType { get; set; }
    /// <summary>
    /// Private setter; GameManager_OnGameLoaded increments it once per load after a delay. Reaching
    /// a value in sessionsCountForAnalytics logs the same token to two marketing trackers before
    /// storing.
    /// </summary>
    public Int32 TotalSessionsCount
    {
        get
        {
            return CustomPlayerPrefs.GetInt("sessions_count");
        }
        private set
        {
            // Checks the new value only, so jumping past a threshold (e.g. 2 straight to 4) sends
            // nothing for 3.
            if (sessionsCountForAnalytics.Contains(value))
            {
                String token = AnalyticsKeys.Marketing.SESSION_COUNT + value.ToString();
                LLTenjinManager.LogEvent(token);
                LLAppsflyerManager.LogEvent(token);
            }
            CustomPlayerPrefs.SetInt("sessions_count", value);
        }
    }

    /// <summary>
    /// Public setter; a value in missionsStartCountForAnalytics sends an attempt event carrying
    /// total minutes played before the new value is stored.
    /// </summary>
    public Int32 StartsMissionCount
    {
        get
        {
            return CustomPlayerPrefs.GetInt("mission_start_count");
        }
        set
        {
            if (missionsStartCountForAnalytics.Contains(value))
            {
                Analytics.CustomEvent(AnalyticsKeys.ATTEMPT_TO_PERFORM_MISSION + value.ToString(), new Dictionary<String, Object>
                { { AnalyticsKeys.ParametersKeys.MINUTUES_GAME, ProgressManager.Instance.TotalGameMinutes} });
            }
            CustomPlayerPrefs.SetInt("mission_start_count", value);
        }
    }

    public Int32 MissionsForThreeStarsCount
    {
        get
        {
            return CustomPlayerPrefs.GetInt("missions_for_three_stars");
        }
        set
        {
            // Compares with the stored value so that rewriting the same count, or lowering it,
            // never repeats an event; e.g. stored 9, set 10 fires, set 10 again does not.
            if (CustomPlayerPrefs.GetInt("missions_for_three_stars") < value && compleateMissionsForThreeStarsCounts.Contains(value))
            {
                Analytics.CustomEvent(AnalyticsKeys.COMPLEATE_MISSIONS_FOR_THREE_STARS + value.ToString(), new Dictionary<String, Object>
                { { AnalyticsKeys.ParametersKeys.MINUTUES_GAME, ProgressManager.Instance.TotalGameMinutes} });
            }

            CustomPlayerPrefs.SetInt("missions_for_three_stars", value);
        }
    }

    /// <summary>
    /// Falls back to the serialized start gun when no choice has been stored yet.
    /// </summary>
    public GunType LastChoosenGunType
    {
        get
        {
            return (GunType)CustomPlayerPrefs.GetInt("last_choose_weapon", (Int32)this.startGunType);
        }
        set
        {
            CustomPlayerPrefs.SetInt("last_choose_weapon", (Int32)value);
        }
    }

    public Int32 BestScore
    {
        get
        {
            return CustomPlayerPrefs.GetInt("best_score_key");
        }
        set
        {
            CustomPlayerPrefs.SetInt("best_score_key", value);
        }
    }

    public Int32 InviteCount
    {
        get
        {
            return CustomPlayerPrefs.GetInt("invite_count");
        }
        set
        {
            CustomPlayerPrefs.SetInt("invite_count", value);
        }
    }

    public Int32 LastScore
    {
        get
        {
            return CustomPlayerPrefs.GetInt("last_score_key");
        }
        set
        {
            CustomPlayerPrefs.SetInt("last_score_key", value);
        }
    }

    /// <summary>
    /// Incremented by RoundEnd; each exact hit of a value in battlesCountForAnalytics logs a
    /// marketing token.
    /// </summary>
    public Int32 BattleCount
    {
        get
        {
            return CustomPlayerPrefs.GetInt("battle_count");
        }
        set
        {
            if (this.battlesCountForAnalytics.Contains(value))
            {
                String token = AnalyticsKeys.Marketing.MATCHES_COUNT + value.ToString();
                LLTenjinManager.LogEvent(token);
                LLAppsflyerManager.LogEvent(token);
            }
            CustomPlayerPrefs.SetInt("battle_count", value);
        }
    }

    /// <summary>
    /// The setter only writes true, so once set the flag stays true and assigning false does
    /// nothing.
    /// </summary>
    public Boolean WasAutomaticWeaponGame
    {
        get
        {
            return CustomPlayerPrefs.GetBool("was_automatic_weapon_game");
        }
        set
        {
            if(value) CustomPlayerPrefs.SetBool("was_automatic_weapon_game", value);
        }
    }

    public Boolean ShouldViewAlert
    {
        get
        {
            return CustomPlayerPrefs.GetBool("should_view_alert", false);
        }
        set
        {
            CustomPlayerPrefs.SetBool("should_view_alert", value, true);
        }
    }

    public Boolean ShouldViewAlertOnChellengesButton
    {
        get
        {
            // Defaults to true so the alert shows until something clears it; AddNewGun sets it
            // back to true.
            return CustomPlayerPrefs.GetBool("should_vidw_alert_on_chellenges_button", true);
        }
        set
        {
            CustomPlayerPrefs.SetBool("should_vidw_alert_on_chellenges_button", value, true);
        }
    }

    public Boolean ShouldViewAlertOnAchievementButton
    {
        get
        {
            // Defaults to true, like the challenges alert, so it shows before anything is stored.
            return CustomPlayerPrefs.GetBool("should_vidw_alert_on_achievement_button", true);
        }
        set
        {
            CustomPlayerPrefs.SetBool("should_vidw_alert_on_achievement_button", value, true);
        }
    }

    /// <summary>
    /// Write-only-true like WasAutomaticWeaponGame; RoundEnd may assign false, which leaves a
    /// stored true unchanged.
    /// </summary>
    public Boolean WasOneShootGame
    {
        get
        {
            return CustomPlayerPrefs.GetBool("was_one_shoot_game");
        }
        set
        {
            if (value) CustomPlayerPrefs.SetBool("was_one_shoot_game", value);
        }
    }

    /// <summary>
    /// Stays true once any round with the tutorial minigun ends.
    /// </summary>
    public Boolean WasMiniGunGame
    {
        get
        {
            return CustomPlayerPrefs.GetBool("was_minigun_game");
        }
        set
        {
            if (value) CustomPlayerPrefs.SetBool("was_minigun_game", value);
        }
    }

    public Int32 OpenedProposalType
    {
        get
        {
            return CustomPlayerPrefs.GetInt("opened_proposal_popup_type");
        }
        set
        {
            CustomPlayerPrefs.SetInt("opened_proposal_popup_type", value);
        }
    }

    /// <summary>
    /// Stored only when true, so it cannot be reset through this property.
    /// </summary>
    public Boolean IsInstagramGiftWasOpened
    {
        get
        {
            return CustomPlayerPrefs.GetBool("is_instagram_gift_was_opened");
        }
        set
        {
            if (value) CustomPlayerPrefs.SetBool("is_instagram_gift_was_opened", value);
        }
    }

    /// <summary>
    /// Stored only when true, so it cannot be reset through this property.
    /// </summary>
    public Boolean IsInviteGiftWasGiven
    {
        get
        {
            return CustomPlayerPrefs.GetBool("is_invite_gift_was_given");
        }
        set
        {
            if (value) CustomPlayerPrefs.SetBool("is_invite_gift_was_given", value);
        }
    }
    /// <summary>
    /// Looks up the ContentManager singleton on first use and keeps it for later achievement
    /// checks.
    /// </summary>
    private ContentManager CachedContentManager
    {
        get
        {
            if(this.cachedContentManager == null)
            {
                this.cachedContentManager = SingletonMonoBehaviour<ContentManager>.Instance;
            }
            return this.cachedContentManager;
        }
    }

    public Int32 LastGiftStruct
    {
        get
        {
            return CustomPlayerPrefs.GetInt("gift_struct");
        }
        set
        {
            CustomPlayerPrefs.SetInt("gift_struct", value);
        }
    }

    public Int32 LastGiftNumber
    {
        get
        {
            return CustomPlayerPrefs.GetInt("last_gift_number");
        }
        set
        {
            CustomPlayerPrefs.SetInt("last_gift_number", value);
        }
    }

    /// <summary>
    /// MinValue marks a never-set date; Awake replaces it on a first run together with
    /// LastTimerChestDate.
    /// </summary>
    public DateTime LastGiftDate
    {
        get
        {
            return CustomPlayerPrefs.GetDateTime("last_gift_date", DateTime.MinValue);
        }
        set
        {
            CustomPlayerPrefs.SetDateTime("last_gift_date", value);
        }
    }

    public Int32 ClaimedGiftsCount
    {
        get
        {
            return CustomPlayerPrefs.GetInt("claimed_gifts_count");
        }
        set
        {
            CustomPlayerPrefs.SetInt("claimed_gifts_count", value);
        }
    }

    /// <summary>
    /// Also serves as the progress value for the FreeChest achievement.
    /// </summary>
    public Int32 LastTimerChestNumber
    {
        get
        {
            return CustomPlayerPrefs.GetInt("last_free_chest_number");
        }
        set
        {
            CustomPlayerPrefs.SetInt("last_free_chest_number", value);
        }
    }

    /// <summary>
    /// Awake uses MinValue here as the sign of a first run.
    /// </summary>
    public DateTime LastTimerChestDate
    {
        get
        {
            return CustomPlayerPrefs.GetDateTime("last_free_chest_date", DateTime.MinValue);
        }
        set
        {
            CustomPlayerPrefs.SetDateTime("last_free_chest_date", value);
        }
    }

    /// <summary>
    /// Returns the internal dictionary itself, not a copy.
    /// </summary>
    public Dictionary<Int32, List<AchivementInfo>> AchivementInfos { get { return this.achivementInfos; } }

    /// <summary>
    /// Rounds whose coin count went above rightNumberOfCoinsPerGame; only non-mission rounds are
    /// counted.
    /// </summary>
    private Int32 CountOfRightNumberOfCoinsPerGame
    {
        get
        {
            return CustomPlayerPrefs.GetInt("large_coins_count_by_game");
        }
        set
        {
            CustomPlayerPrefs.SetInt("large_coins_count_by_game", value);
        }
    }
    /// <summary>
    /// Every weapon shot adds one, vertical or not.
    /// </summary>
    private Int32 ShotsCount
    {
        get
        {
            return CustomPlayerPrefs.GetInt("shots_count");
        }
        set
        {
            CustomPlayerPrefs.SetInt("shots_count", value);
        }
    }
    /// <summary>
    /// Shots fired within 5 degrees of 270; see WeaponBase_OnWeaponShot.
    /// </summary>
    private Int32 VerticalShotsCount
    {
        get
        {
            return CustomPlayerPrefs.GetInt("vertical_shots_count");
        }
        set
        {
            CustomPlayerPrefs.SetInt("vertical_shots_count", value);
        }
    }
    private Int32 UseBoosterCount
    {
        get
        {
            return CustomPlayerPrefs.GetInt("use_booster_count");
        }
        set
        {
            CustomPlayerPrefs.SetInt("use_booster_count", value);
        }
    }
    private Int32 GetCoinsCount
    {
        get
        {
            return CustomPlayerPrefs.GetInt("get_coins_count");
        }
        set
        {
            CustomPlayerPrefs.SetInt("get_coins_count", value);
        }
    }
    /// <summary>
    /// Counts bullet-block collisions raised through OnCollideWithDefuseGun.
    /// </summary>
    private Int32 GetBulletWhenGunDefuse
    {
        get
        {
            return CustomPlayerPrefs.GetInt("get_bullet_when_gun_defuse");
        }
        set
        {
            CustomPlayerPrefs.SetInt("get_bullet_when_gun_defuse", value);
        }
    }
    public Boolean IsGameEstimate
    {
        get
        {
            return CustomPlayerPrefs.GetBool("estimate_game");
        }
        set
        {
            CustomPlayerPrefs.SetBool("estimate_game", value);
        }
    }
    public Boolean IsGameShare
    {
        get
        {
            return CustomPlayerPrefs.GetBool("share_game");
        }
        set
        {
            CustomPlayerPrefs.SetBool("share_game", value);
        }
    }
    /// <summary>
    /// Counts daily gifts of the Gun type only.
    /// </summary>
    private Int32 DailyGunsClaimCount
    {
        get
        {
            return CustomPlayerPrefs.GetInt("daily_guns_claim");
        }
        set
        {
            CustomPlayerPrefs.SetInt("daily_guns_claim", value);
        }
    }

    public Int32 MaxDefuseGunCountPerGame
    {
        get
        {
            return CustomPlayerPrefs.GetInt("max_defuse_gun_count_per_game");
        }
        set
        {
            CustomPlayerPrefs.SetInt("max_defuse_gun_count_per_game", value);
        }
    }

    public DateTime LastEntryDay
    {
        get
        {
            return CustomPlayerPrefs.GetDateTime("last_entry_day", DateTime.MinValue);
        }
        set
        {
            CustomPlayerPrefs.SetDateTime("last_entry_day", value);
        }
    }

    /// <summary>
    /// Streak of consecutive login days, maintained by GameManager_OnGameLoaded; MaxDaysInRowCount
    /// keeps its best value.
    /// </summary>
    public Int32 CurrentDaysInRowCount
    {
        get
        {
            return CustomPlayerPrefs.GetInt("current_days_in_row");
        }
        set
        {
            CustomPlayerPrefs.SetInt("current_days_in_row", value);
        }
    }

    public Int32 MaxDaysInRowCount
    {
        get
        {
            return CustomPlayerPrefs.GetInt("max_day_in_row");
        }
        set
        {
            CustomPlayerPrefs.SetInt("max_day_in_row", value);
        }
    }

    public Int32 MaxScoreDeltaBetweenTaps
    {
        get
        {
            return CustomPlayerPrefs.GetInt("max_score_delta_between_taps");
        }
        set
        {
            CustomPlayerPrefs.SetInt("max_score_delta_between_taps", value);
        }
    }

    /// <summary>
    /// Guards the one-time random split in Start; it is set before the value is drawn.
    /// </summary>
    public Boolean IsWasSendRemoteSettingsValue
    {
        get
        {
            return CustomPlayerPrefs.GetBool("is_was_send_remote_settings_value");
        }
        set
        {
            CustomPlayerPrefs.SetBool("is_was_send_remote_settings_value", value, true);
        }
    }

    public Boolean IsWasSendTutorialCompleateEvent
    {
        get
        {
            return CustomPlayerPrefs.GetBool("is_was_send_tutorial_compleate_event");
        }
        set
        {
            CustomPlayerPrefs.SetBool("is_was_send_tutorial_compleate_event", value, true);
        }
    }

    public Boolean IsWasSendHeight100Event
    {
        get
        {
            return CustomPlayerPrefs.GetBool("is_was_send_height_100_event");
        }
        set
        {
            CustomPlayerPrefs.SetBool("is_was_send_height_100_event", value, true);
        }
    }

    public Boolean IsWasSendHeight200Event
    {
        get
        {
            return CustomPlayerPrefs.GetBool("is_was_send_height_200_event");
        }
        set
        {
            CustomPlayerPrefs.SetBool("is_was_send_height_200_event", value, true);
        }
    }

    /// <summary>
    /// Holds the 0 or 1 drawn once per install in Start.
    /// </summary>
    public Int32 LastRemoteSettingsValue
    {
        get
        {
            return CustomPlayerPrefs.GetInt("last_rs_value");
        }
        set
        {
            CustomPlayerPrefs.SetInt("last_rs_value", value);
        }
    }

    /// <summary>
    /// Server-corrected UTC time from the last successful server check.
    /// </summary>
    public DateTime LastRealUtcDate
    {
        get
        {
            return CustomPlayerPrefs.GetDateTime("last_real_utc_date", DateTime.MinValue);
        }
        set
        {
            CustomPlayerPrefs.SetDateTime("last_real_utc_date", value);
        }
    }

    /// <summary>
    /// In memory only, so it restarts at zero on each launch; RoundEnd counts one-shot tutorial
    /// rounds with it.
    /// </summary>
    private int OneShootTutorialGameCount { get; set; }

    /// <summary>
    /// Stored as whole minutes: the setter casts and drops the fraction, so saving 12.9 stores 12.
    /// </summary>
    public Double SavedGameMinutes
    {
        get
        {
            return CustomPlayerPrefs.GetInt("spend_minutes_ingame_key");
        }
        private set
        {
            CustomPlayerPrefs.SetInt("spend_minutes_ingame_key", (Int32)value);
        }
    }

    /// <summary>
    /// Saved minutes plus minutes since startSessionTime; e.g. 40 saved and 2.5 elapsed gives 42.5.
    /// Before any load has set startSessionTime it is DateTime's default, so the elapsed part is
    /// very large.
    /// </summary>
    public Double TotalGameMinutes
    {
        get
        {
            return this.SavedGameMinutes + (DateTime.Now - this.startSessionTime).TotalMinutes;
        }
    }
    #endregion properties

    #region methods

    /// <summary>
    /// A missing chest date is taken as a first run. That one check sets both dates, the chest date
    /// four hours back and the gift date one day back from now.
    /// </summary>
    protected override void Awake()
    {
        base.Awake();

        if(LastTimerChestDate == DateTime.MinValue)
        {
            LastTimerChestDate = DateTime.Now.AddHours(-4);
            LastGiftDate = DateTime.Now.AddDays(-1);
        }
    }

    /// <summary>
    /// Builds achivementInfos from the serialized list; infos sharing a type are appended to that
    /// type's list in list order.
    /// </summary>
    private void Start()
    {
        foreach (AchivementInfo info in infos)
        {
            if (this.achivementInfos.ContainsKey((Int32)info.type))
            {
                this.achivementInfos[(Int32)info.type].Add(info);
            }
            else
            {
                this.achivementInfos.Add((Int32)info.type, new List<AchivementInfo>());
                this.achivementInfos[(Int32)info.type].Add(info);
            }
        }

        // Guarantees at least the start gun, and the start coins, on a first run or after the saved
        // list is emptied.
        if(this.OpenedGuns.Count == 0)
            {
            // Start coins come from DebugManager and are assigned, not added, replacing any stored
            // balance.
            this.Coins = SingletonMonoBehaviour<DebugManager>.Instance.StartCoinsCount;
            this.AddNewGun(this.startGunType);
        }

        if (!IsWasSendRemoteSettingsValue)
        {
            IsWasSendRemoteSettingsValue = true;
            // Range(0, 100) gives 0 to 99 and % 2 turns it into 0 or 1. Since the flag above is
            // already persisted, a crash after this line does not draw again.
            Int32 value = UnityEngine.Random.Range(0, 100) % 2;
            this.LastRemoteSettingsValue = value;
            Debug.Log("remote settings value:" + value);
            Analytics.CustomEvent(AnalyticsKeys.REMOTE_SETTINGS_VALUE, new Dictionary<String, Object>() { { AnalyticsKeys.ParametersKeys.VALUE, value } });
        }
    }

    /// <summary>
    /// Each subscription here has a matching removal in OnDisable; adding a handler in one place
    /// needs the same change in the other, or events reach a disabled object or are subscribed
    /// twice.
    /// </summary>
    private void OnEnable()
    {
        WeaponBase.OnWeaponShot += WeaponBase_OnWeaponShot;
        SpeedUpBlock.OnCollide += SpeedUpBlock_OnCollide;
        BulletBlock.OnCollideWithDefuseGun += BulletBlock_OnCollide;
        CoinBlock.OnCollide += CoinBlock_OnCollide;
        DailyScreen.OnGiftClaimed += DailyScreen_OnGiftClaimed;
        GameManager.OnGameLoaded += GameManager_OnGameLoaded;
        GameManager.OnGameUnload += GameManager_OnGameUnload;
        GameManager.OnGamePause += GameManager_OnGamePause;
        GameManager.OnGameStateChanged += GameManager_OnGameStateChanged;

        // Each enable starts a new time check; the result arrives later through CurrentTimeState.
        this.StartCoroutine(this.CheckServerTime());
    }

    private void OnDisable()
    {
        WeaponBase.OnWeaponShot -= WeaponBase_OnWeaponShot;
        SpeedUpBlock.OnCollide -= SpeedUpBlock_OnCollide;
        BulletBlock.OnCollideWithDefuseGun -= BulletBlock_OnCollide;
        CoinBlock.OnCollide -= CoinBlock_OnCollide;
        DailyScreen.OnGiftClaimed -= DailyScreen_OnGiftClaimed;
        GameManager.OnGameLoaded -= GameManager_OnGameLoaded;
        GameManager.OnGameUnload -= GameManager_OnGameUnload;
        GameManager.OnGamePause -= GameManager_OnGamePause;
        GameManager.OnGameStateChanged -= GameManager_OnGameStateChanged;
    }

    /// <summary>
    /// Runs on both gaining and losing focus, so a switch away and back starts two checks.
    /// </summary>
    private void OnApplicationFocus(Boolean focus)
    {
        this.StartCoroutine(this.CheckServerTime());
    }

    /// <summary>
    /// Does nothing for a gun already opened. Otherwise it appends the gun's integer to the stored
    /// string, with a semicolon only when the string is non-empty, then updates the cached list.
    /// After that it sends two unlock events, turns the challenges alert on and raises OnGunAdd.
    /// </summary>
    public void AddNewGun(GunType gunType)
    {
        if (!OpenedGuns.Contains(gunType))
        {
            String result = CustomPlayerPrefs.GetString("open_tanks", string.Empty);

            StringBuilder builder = new StringBuilder(result);

            if (!String.IsNullOrEmpty(result))
            {
                builder.Append(";");
            }
            builder.Append(((Int32)gunType).ToString());

            CustomPlayerPrefs.SetString("open_tanks", builder.ToString());
            // Keeps the cached list in step with storage, since OpenedGuns parses the string only
            // once.
            OpenedGuns.Add(gunType);
            Analytics.CustomEvent(AnalyticsKeys.UNLOCK_WEAPON_ANY);
            Analytics.CustomEvent(AnalyticsKeys.UNLOCK_WEAPON + gunType.ToString());

            SingletonMonoBehaviour<ProgressManager>.Instance.ShouldViewAlertOnChellengesButton = true;

            if (ProgressManager.OnGunAdd != null)
            {
                ProgressManager.OnGunAdd(gunType);
            }
        }
    }

    /// <summary>
    /// No range check: a negative argument lowers the balance, and the event always receives the
    /// stored total after the change.
    /// </summary>
    public void AddCoins(Int32 addedCoins)
    {
        this.Coins += addedCoins;
        if (ProgressManager.CoinsUpdate != null)
        {
            ProgressManager.CoinsUpdate(this.Coins);
        }
    }

    /// <summary>
    /// Returns current and target values for one achievement type. Most types pair a stored counter
    /// with needValue. OpenSpecialGuns and UnlockAll ignore needValue and use content counts as the
    /// target. EstimateGame and ShareGame report 0 or 1 out of 1. A type with no case returns a
    /// default AchievementProgress.
    /// </summary>
    public AchievementProgress AchivementProgressByType(AchivementType type, Int32 needValue)
    {
        var data = new AchievementProgress();

        switch (type)
        {
            case AchivementType.Score:
                data.SetValue(this.BestScore, needValue);
                break;
            case AchivementType.OpenSpecialGuns:
                // Counts only special guns present in the opened list; the target is the full
                // number of special guns, e.g. 2 of 5.
                Int32 openSpecialGunsCount = 0;
                foreach (GunType gunType in this.CachedContentManager.SpecialGuns)
                {
                    if (this.OpenedGuns.Contains(gunType))
                    {
                        openSpecialGunsCount += 1;
                    }
                }
                data.SetValue(openSpecialGunsCount, this.CachedContentManager.SpecialGuns.Count);
                break;
            case AchivementType.Bullets:
                data.SetValue(this.ShotsCount, needValue);
                break;
            case AchivementType.Boosters:
                data.SetValue(this.UseBoosterCount, needValue);
                break;
            case AchivementType.GetBulletWithDefuseGun:
                data.SetValue(this.GetBulletWhenGunDefuse, needValue);
                break;
            case AchivementType.Coins:
                data.SetValue(this.GetCoinsCount, needValue);
                break;
            case AchivementType.VerticalShot:
                data.SetValue(this.VerticalShotsCount, needValue);
                break;
            case AchivementType.EstimateGame:
                data.SetValue(this.IsGameEstimate ? 1 : 0, 1);
                break;
            case AchivementType.ShareGame:
                // Counts as done if at least one invite was made, or if the gun whose buy type is
                // Invite is already opened.
                Boolean inviteWeaponIsOpen = InviteCount >= 1 || this.OpenedGuns.Contains(SingletonMonoBehaviour<ContentManager>.Instance.AllGUIWeapons.Find(item => item.BuyType == GunShopType.Invite).GunType);
                data.SetValue(inviteWeaponIsOpen ? 1 : 0, 1);
                break;
            case AchivementType.GunFromDaily:
                data.SetValue(this.DailyGunsClaimCount, needValue);
                break;
            case AchivementType.FreeChest:
                data.SetValue(this.LastTimerChestNumber, needValue);
                break;
            case AchivementType.UnlockAll:
                // The target is every shop weapon except diamond-membership ones, while the
                // current value counts all opened guns, including the start gun.
                data.SetValue(this.OpenedGuns.Count, this.CachedContentManager.AllGUIWeapons.FindAll(item => item.BuyType != GunShopType.DiamondMembership).Count);
                break;
            case AchivementType.BattleCount:
                data.SetValue(this.BattleCount, needValue);
                break;
            case AchivementType.DaysInRow:
                data.SetValue(this.MaxDaysInRowCount, needValue);
                break;
            case AchivementType.FlyWithoutTap:
                data.SetValue(this.MaxScoreDeltaBetweenTaps, needValue);
                break;
            case AchivementType.DefuseGun:
                data.SetValue(this.MaxDefuseGunCountPerGame, needValue);
                break;
            case AchivementType.CoinsByGame:
                data.SetValue(this.CountOfRightNumberOfCoinsPerGame, needValue);
                break;
            case AchivementType.GetGunFromAd:
                // Finds the first weapon bought by watching ads. If it is already open, progress
                // reports needValue, i.e. complete; otherwise it reports how many ads were watched
                // for that gun.
                Boolean weaponIsOpen = this.OpenedGuns.Contains(this.CachedContentManager.AllGUIWeapons.Find(item => item.BuyType == GunShopType.ByAD).GunType);
                data.SetValue(weaponIsOpen ? needValue : GetViewADCountForGunType(this.CachedContentManager.AllGUIWeapons.Find(item => item.BuyType == GunShopType.ByAD).GunType), needValue);
                break;
        }
        return data;
    }

    /// <summary>
    /// The key joins the type's integer, the index and a suffix; e.g. type 2, index 1 reads
    /// "21is_achievement_was_claimed".
    /// </summary>
    public bool IsAchieveWasClaimed(AchivementType type, Int32 index)
    {
        return CustomPlayerPrefs.GetBool(((Int32)type).ToString() + index.ToString() + "is_achievement_was_claimed");
    }

    /// <summary>
    /// Writes the same key that IsAchieveWasClaimed reads, so the two must keep the same key
    /// format.
    /// </summary>
    public void ClaimAchievement(AchivementType type, Int32 index)
    {
        CustomPlayerPrefs.SetBool(((Int32)type).ToString() + index.ToString() + "is_achievement_was_claimed", true);
        Analytics.CustomEvent(AnalyticsKeys.ACHIEVMENT_COMPLETED);
    }

    /// <summary>
    /// Per-gun ad-view counter keyed by "viewAd" plus the enum name; an unseen gun returns the
    /// stored default.
    /// </summary>
    public Int32 GetViewADCountForGunType(GunType gunType)
    {
        StringBuilder builder = new StringBuilder("viewAd");
        builder.Append(gunType.ToString());
        return CustomPlayerPrefs.GetInt(builder.ToString());
    }

    /// <summary>
    /// Read-increment-write on the same key as GetViewADCountForGunType.
    /// </summary>
    public void AddViewADCountForGunType(GunType gunType)
    {
        StringBuilder builder = new StringBuilder("viewAd");
        builder.Append(gunType.ToString());
        var count = CustomPlayerPrefs.GetInt(builder.ToString());
        count++;
        CustomPlayerPrefs.SetInt(builder.ToString(), count);
    }

    /// <summary>
    /// Called from GameManager_OnGameLoaded on every game load.
    /// </summary>
    public void InitializeAnalytics()
    {
        LLTapjoyManager.Initialize();
        LLTenjinManager.Initialize();
        LLFacebookManager.Initialize();
        LLAppsflyerManager.Initialize();
        LLFabricManager.Initialize();
    }

    /// <summary>
    /// Runs once per finished round: counts the battle, may show a banner, updates tutorial flags
    /// from the weapon used, then checks score milestones.
    /// </summary>
    private void RoundEnd()
    {
        this.BattleCount++;

        // Only the third battle exactly, and only if ads were not removed and no banner is already
        // showing.
        if (BattleCount == 3 && !this.NoAdsBought && !SingletonMonoBehaviour<AdvertisingManager>.Instance.IsBannerShowing)
        {
            SingletonMonoBehaviour<AdvertisingManager>.Instance.ShowBanner();
        }

        GunType currentGunType = SingletonMonoBehaviour<LevelManager>.Instance.CurrentLevel.CurrentWeapon.GunType;
        Int32 currentScore = SingletonMonoBehaviour<LevelManager>.Instance.CurrentLevel.Score;
        // Automatic tutorial guns: a round with one sets WasAutomaticWeaponGame; the one-shot flag
        // needs a score above 50.
        if (currentGunType == GunType.TutorialAK47 ||
            currentGunType == GunType.TutorialM16 ||
            currentGunType == GunType.TutorialP90 ||
            currentGunType == GunType.TutorialThompson ||
            currentGunType == GunType.TutorialUzi)
        {
            WasAutomaticWeaponGame = true;
            WasOneShootGame = currentScore > 50;
        }
        else if (currentGunType == GunType.TutorialMagnum44 ||
                currentGunType == GunType.TutorialGlock ||
                currentGunType == GunType.TutorialBeretta||
                currentGunType == GunType.TutorialM202 ||
                currentGunType == GunType.TutorialBazooka ||
                currentGunType == GunType.TutorialMGL ||
                currentGunType == GunType.TutorialAlienBlaster ||
                currentGunType == GunType.TutorialAWP||
                currentGunType == GunType.TutorialColt)
        {
            OneShootTutorialGameCount ++;
            // One-shot tutorial guns mark the flag after a score above 50 or on the fourth such
            // round in this launch, since the count must exceed 3.
            WasOneShootGame = currentScore > 50 || OneShootTutorialGameCount > 3;
        }
        else if (currentGunType == GunType.TutorialMiniGun)
        {
            WasMiniGunGame = true;
            WasOneShootGame = currentScore > 50;
        }
        this.CheckScoreForAnalytics(currentScore, currentGunType);
    }

    /// <summary>
    /// Each milestone fires once per install because its flag is persisted first. A single round
    /// can fire several: a first round with score 250 sends the tutorial, 100 and 200 events
    /// together.
    /// </summary>
    private void CheckScoreForAnalytics(Int32 score, GunType gunType)
    {
        if(score > 50 && !this.IsWasSendTutorialCompleateEvent)
        {
            this.IsWasSendTutorialCompleateEvent = true;
            this.SendScoreEvent(AnalyticsKeys.TUTORIAL_FINISH, gunType);
        }

        if(score >= 100 && !this.IsWasSendHeight100Event)
        {
            this.IsWasSendHeight100Event = true;
            this.SendScoreEvent(AnalyticsKeys.HEIGHT_100_REACHED, gunType);

        }

        if (score >= 200 && !this.IsWasSendHeight200Event)
        {
            this.IsWasSendHeight200Event = true;
            this.SendScoreEvent(AnalyticsKeys.HEIGHT_200_REACHED, gunType);
        }
    }

    /// <summary>
    /// Every milestone event carries the battle count, the gun's enum name and total minutes
    /// played.
    /// </summary>
    private void SendScoreEvent(String eventKey, GunType gunType)
    {
        Analytics.CustomEvent(eventKey, new Dictionary<String, Object>()
        {
            { AnalyticsKeys.ParametersKeys.MATCHES_COUNT, this.BattleCount },
            { AnalyticsKeys.ParametersKeys.GUN_TYPE, gunType.ToString() },
            { AnalyticsKeys.ParametersKeys.MINUTUES_GAME, this.TotalGameMinutes }
        });
    }

    /// <summary>
    /// Fetches server time, sets CheatedTime as local now minus server time, and stores the
    /// corrected UTC date. E.g. a device 10 minutes ahead gives 10 minutes and the state Cheated,
    /// while 3 minutes stays Normal. A request error or null body sets Undefined and leaves
    /// CheatedTime unchanged, so the callback then gets the previous value, zero if none.
    /// </summary>
    public IEnumerator CheckServerTime(Action<TimeSpan, TimeState> callback = null)
    {
        WWW info = new WWW(SERVER_URL + "Guns_" + Application.version);
        yield return info;
        if (info.error != null)
        {
            this.CurrentTimeState = TimeState.Undefined;
        }
        else
        {
            // The body must be a JSON string literal; DeserializeObject of a JSON null yields
            // null, which takes the Undefined branch.
            var result = JsonConvert.DeserializeObject<String>(info.text);
            if(result != null)
            {
                // Because CheatedTime is assigned through the property, CurrentTimeState is
                // updated here too.
                this.CheatedTime = DateTime.Now - DateTime.ParseExact(result, TIME_FORMAT, null);
                this.LastRealUtcDate = DateTime.UtcNow.Subtract(this.CheatedTime);
            }
            else
            {
                this.CurrentTimeState = TimeState.Undefined;
            }
        }
        // Runs on every path, success or failure, after the state has been set.
        if (callback != null)
        {
            callback(this.CheatedTime, this.CurrentTimeState);
        }
    }

    #endregion methods

    #region eventHandlers

    /// <summary>
    /// Decides when a round has ended, with separate rules for mission mode and other modes, and
    /// calls RoundEnd once per transition.
    /// </summary>
    private void GameManager_OnGameStateChanged(GameState prevState, GameState nextState)
    {
        if(LevelManager.Instance.CurrentGameMode == GameMode.MissionGame)
        {
            // In missions a round ends when leaving Game or RetryByAD for a result or Missions; in
            // other modes it ends on returning to Menu.
            if((prevState == GameState.Game && nextState == GameState.Result) || 
               (prevState == GameState.Game && nextState == GameState.Missions) ||
               (prevState == GameState.RetryByAD && nextState == GameState.Missions) ||
               (prevState == GameState.RetryByAD && nextState == GameState.Result) ||
               (prevState == GameState.Game && nextState == GameState.MissionCompleted) ||
               (prevState == GameState.RetryByAD && nextState == GameState.MissionCompleted))
            {
                this.RoundEnd();
            }
        }
        else
        {
            if (nextState == GameState.Menu && (prevState == GameState.Result || prevState == GameState.RetryByAD))
                {
                this.RoundEnd();
                // The coin-count check for the CoinsByGame counter happens only in non-mission
                // modes, after RoundEnd.
                if(LevelManager.Instance.CurrentLevel.CoinsCountPerGame > rightNumberOfCoinsPerGame)
                {
                    this.CountOfRightNumberOfCoinsPerGame++;
                }
            }
        }

    }

    /// <summary>
    /// Counts every shot. A shot is vertical when its angle is strictly within 5 degrees of 270:
    /// 268 counts (difference 2), while 275 does not (difference exactly 5).
    /// </summary>
    private void WeaponBase_OnWeaponShot(Single angle)
    {
        this.ShotsCount++;

        if (Mathf.Abs(angle - 270) < 5f)
        {
            this.VerticalShotsCount++;
        }
    }

    /// <summary>
    /// Each collision raised through BulletBlock.OnCollideWithDefuseGun adds one.
    /// </summary>
    private void BulletBlock_OnCollide()
    {
        this.GetBulletWhenGunDefuse++;
    }

    private void SpeedUpBlock_OnCollide()
    {
        this.UseBoosterCount++;
    }

    private void CoinBlock_OnCollide()
    {
        this.GetCoinsCount++;
    }

    private void DailyScreen_OnGiftClaimed(GiftInfo info)
    {
        if(info.giftType == DailyGiftType.Gun)
        {
            this.DailyGunsClaimCount++;
        }
    }

    /// <summary>
    /// On each load it resets startSessionTime and updates the streak from the calendar day of the
    /// ProposalManager time with offset. A gap of one day extends the streak and may raise the
    /// maximum, the same day leaves it unchanged, and any other gap, including a negative one from
    /// a clock moved back, resets it to 0.
    /// </summary>
    private void GameManager_OnGameLoaded()
    {
        DateTime now = SingletonMonoBehaviour<ProposalManager>.Instance.DateTimeNowWithOffSet.Date;
        // Both sides use the date part only, so 23:59 one day and 00:01 the next count as one day
        // apart.
        Int32 daysSinceLastEntry = (now - LastEntryDay.Date).Days;
        startSessionTime = DateTime.Now;

        if (daysSinceLastEntry == 1)
        {
            CurrentDaysInRowCount++;

            if (MaxDaysInRowCount < CurrentDaysInRowCount)
            {
                MaxDaysInRowCount = CurrentDaysInRowCount;
            }
        }
        else if (daysSinceLastEntry != 0)
        {
            CurrentDaysInRowCount = 0;
        }

        // Stores the full date and time, but the comparison above only uses its date part.
        LastEntryDay = SingletonMonoBehaviour<ProposalManager>.Instance.DateTimeNowWithOffSet;
        InitializeAnalytics();

        // The session count is incremented through the Scheduler after a delay of 1 rather than
        // immediately.
        Scheduler.Instance.CallMethodWithDelay(this, () => TotalSessionsCount++, 1);
    }

    /// <summary>
    /// Pausing saves accumulated minutes; resuming restarts the clock, so paused time is not added
    /// once play continues.
    /// </summary>
    private void GameManager_OnGamePause(bool isPaused)
    {
        if (isPaused)
        {
            SavedGameMinutes = TotalGameMinutes;
        }
        else
        {
            startSessionTime = DateTime.Now;
        }
    }

    /// <summary>
    /// Saves minutes on unload in the same way as a pause, with the fraction dropped by
    /// SavedGameMinutes.
    /// </summary>
    private void GameManager_OnGameUnload()
    {
        SavedGameMinutes = TotalGameMinutes;
    }
    #endregion eventHandlers
}
