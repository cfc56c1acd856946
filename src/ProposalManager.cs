/*
 * Decides which offers, reward popups and interstitial ads the player sees, using timers, counters
 * and dates kept in CustomPlayerPrefs and ProgressManager. Game-state, focus, popup and ad events
 * subscribed in OnEnable drive it. When play moves from a result screen to the menu, it picks the
 * first qualifying popup from proposalPopupPriority, may show an interstitial, and then opens that
 * popup, whose hide callback stamps the matching last-shown date. Day-based checks read
 * DateTimeNowWithOffSet, so the debug buttons can move time, while the interstitial cooldown uses
 * plain DateTime.Now. Each real second, Update pushes the countdown text of the top menu offer to
 * ProposalTimeChange listeners.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

public class ProposalManager : SingletonMonoBehaviour<ProposalManager>
{
    /// <summary>
    /// Seconds in 24 hours (24 × 60 × 60). The repeatable social offers compare the time since
    /// their last show against this, so each can appear at most once a day.
    /// </summary>
    public const int SECONDS_IN_DAY = 86400;

    private const string BEST_SCORE_FOR_INTERSTITIAL_KEY = "BestScoreForInterstitial";

    [UnityEngine.Header("Missions")]
    [UnityEngine.SerializeField]
    private int missionReward = 100;

    [UnityEngine.SerializeField]
    private int multiplierOnPopup = 5;

    [UnityEngine.Header("RewardPopup")]
    [UnityEngine.SerializeField]
    private int rewardMultiplier = 10;

    /// <summary>
    /// Idle-reward bounds used by CalculateNonActiveReward. An absence of minRewardMinuties or less
    /// gives nothing, longer absences are capped at maxRewardMinuties, and coins rise linearly from
    /// minRewardValue to maxRewardValue between them.
    /// </summary>
    [UnityEngine.SerializeField]
    private int minRewardMinuties = 20;

    [UnityEngine.SerializeField]
    private int maxRewardMinuties = 1440;

    [UnityEngine.SerializeField]
    private int minRewardValue = 30;

    [UnityEngine.SerializeField]
    private int maxRewardValue = 150;

    /// <summary>
    /// Searched by GetProposalPrefabWithType; the first prefab with a matching Type wins.
    /// </summary>
    [UnityEngine.SerializeField]
    private List<ProposalBase> proposalsPrefabs;

    /// <summary>
    /// The order in which menu offers are tested by GetProposalType; earlier entries win.
    /// </summary>
    [UnityEngine.SerializeField]
    private List<ProposalType> proposalsPriority;

    /// <summary>
    /// The order in which popup offers are tested by GetProposalPopupType; the first one whose
    /// condition holds is chosen.
    /// </summary>
    [UnityEngine.SerializeField]
    private List<ProposalPopupType> proposalPopupPriority;

    /// <summary>
    /// Для событий изменения текста в меню с таймером наград
    /// </summary>
    public static event Action<string, ProposalType> ProposalTimeChange;

    /// <summary>
    /// Показ прямоугольника между таймером и кнопкой бонуса
    /// </summary>
    public static event Action<bool> OnProposalShow;

    /// <summary>
    /// Реальное время с учётом смещения.
    /// </summary>
    public DateTime DateTimeNowWithOffSet
    {
        get
        {
            // Every date rule here except the interstitial cooldown reads this clock, so shifting
            // TimeSpanOffset moves them all together.
            return DateTime.Now + TimeSpanOffset;
            
        }
    }
    
    /// <summary>
    /// Смещение для тестирования механик, завязанных на реальное время.
    /// </summary>
    public TimeSpan TimeSpanOffset
    {
        get
        {
            return timeSpanOffset;
        }

        set
        {
            timeSpanOffset = value;
        }
    }

    /// <summary>
    /// Starts at zero, so without the debug buttons DateTimeNowWithOffSet equals DateTime.Now. It
    /// is not written to prefs here.
    /// </summary>
    private TimeSpan timeSpanOffset = TimeSpan.Zero;

    public int MissionReward
    {
        get { return missionReward; }
    }

    public int MinRewardMinuties
    {
        get { return minRewardMinuties; }
    }

    public int RewardMultiplier
    {
        get { return rewardMultiplier; }
    }

    public int MaxRewardMinuties
    {
        get { return maxRewardMinuties; }
    }

    public int MaxRewardValue
    {
        get { return maxRewardValue; }
    }

    public int MinRewardValue
    {
        get { return minRewardValue; }
    }

    public int MultiplierOnPopup
    {
        get
        {
            return multiplierOnPopup;
        }
    }

    /// <summary>
    /// Accumulates real, unscaled seconds between countdown ticks, so the timer keeps running while
    /// Time.timeScale is zero.
    /// </summary>
    private float deltaUnscalledTime;
    /// <summary>
    /// The proposal popup opened through ShowProposalPopupWithType. While it is non-null no other
    /// proposal popup opens; GUIPopup_OnHide clears it.
    /// </summary>
    private GUIPopup currentPopup;
    private ProgressManager cachedProgressManager;
    private LocalisationManager cachedLocalisationManager;

    private ProgressManager CachedProgressManager
    {
        get
        {
            // Looked up once on first use and reused afterwards.
            if (cachedProgressManager == null)
            {
                cachedProgressManager = ProgressManager.Instance;
            }

            return cachedProgressManager;
        }
    }

    private LocalisationManager CachedLocalisationManager
    {
        get
        {
            if (cachedLocalisationManager == null)
            {
                cachedLocalisationManager = LocalisationManager.Instance;
            }

            return cachedLocalisationManager;
        }
    }

    /// <summary>
    /// Выбраное посление предложения на Главном Меню
    /// </summary>
    public ProposalPopupType CurrentProposalPopupType
    {
        get;

        set;
    }

    /// <summary>
    /// Проверка - доступ к предложению подарка за просмотр реклы
    /// </summary>
    public bool IsTimerChestAvailable
    {
        get
        {
            // Equality with zero is enough because TimerChestTimeNeed clamps negative waits to
            // zero.
            return TimerChestTimeNeed == TimeSpan.Zero;
        }
    }

    /// <summary>
    /// Оставшееся время до бесплатного сундучка
    /// </summary>
    private TimeSpan TimerChestTimeNeed
    {
        get
        {
            // Time elapsed since the last timer chest, measured on the shifted clock.
            TimeSpan timePassed = DateTimeNowWithOffSet - CachedProgressManager.LastTimerChestDate;

            // The remaining wait is 240 minutes minus the elapsed time. For example, 180 minutes
            // elapsed leaves 60, while 300 elapsed gives -60, which the next line clamps to zero.
            timePassed = TimeSpan.FromMinutes(240) - timePassed;
            return timePassed < TimeSpan.Zero ? TimeSpan.Zero : timePassed;
        }
    }

    /// <summary>
    /// Доступен ли платный сундук с рекламы
    /// </summary>
    public bool IsAdChestAvailable
    {

        get
        {
              // Defaults to true when nothing has been stored yet.
              return CustomPlayerPrefs.GetBool("is_need_show_video_chest", true);
        }

        set
        {
            CustomPlayerPrefs.SetBool("is_need_show_video_chest", value, true);
        }
    }

    /// <summary>
    /// Был ли пропуск рекламы
    /// </summary>
    public bool IsSkipChestByAd
    {
        get
        {
            return CustomPlayerPrefs.GetBool("is_skip_free_chest", false);
        }

        set
        {
            CustomPlayerPrefs.SetBool("is_skip_free_chest", value, true);
        }
    }

    /// <summary>
    /// Был ли показан первый попап с рекуррентной подпиской
    /// </summary>
    public bool WasFirstAutoRenewableSubscriptionPopup
    {
        get
        {
            return CustomPlayerPrefs.GetBool("was_auto_renewable_popup", false);
        }

        set
        {
            // Only true is ever written, so this flag cannot be reset to false through the setter.
            if (value)
            {
                CustomPlayerPrefs.SetBool("was_auto_renewable_popup", value, true);
            }
        }
    }

    /// <summary>
    /// Проверка - доступен ли бесплатный оффер с седьмой покупкой
    /// </summary>
    public bool IsSuperFoolishPopupAvailable
    {
        get
        {
            bool isOfferAvailable = true;

            // Every condition must hold. Because &= does not short-circuit, each manager is
            // queried on every read, even after an earlier check has failed.
            isOfferAvailable &= Application.internetReachability != NetworkReachability.NotReachable;
            isOfferAvailable &= !ProgressManager.Instance.WasSuperFoolishPopupClosed;
            isOfferAvailable &= ShopManager.Instance.IsAllItemsReceived;
            isOfferAvailable &= ShopManager.Instance.TrialAvailable;
            isOfferAvailable &= !SubscriptionManager.Instance.IsSubscriptionActive;

            return isOfferAvailable;
        }
    }

    /// <summary>
    /// Дата последнего показа попапа с рекуррентной подпиской
    /// </summary>
    public DateTime LastAutoRenewableSubscriptionPopupShowDate
    {
        get
        {
            // The DateTime.MinValue default makes a popup that was never shown count as shown long
            // ago, so day-gap checks pass the first time.
            return CustomPlayerPrefs.GetDateTime("last_auto_renewable_popup_date", DateTime.MinValue);
        }

        set
        {
            CustomPlayerPrefs.SetDateTime("last_auto_renewable_popup_date", value, true);
        }
    }

    /// <summary>
    /// Дата последнего показа попапа с социальной подпиской
    /// </summary>
    public DateTime LastSubscriptionSocialPopupShowDate
    {
        get
        {
            return CustomPlayerPrefs.GetDateTime("last_subscribtion_popup_date", DateTime.MinValue);
        }

        set
        {
            CustomPlayerPrefs.SetDateTime("last_subscribtion_popup_date", value, true);
        }
    }

    /// <summary>
    /// Дата последнего показа попапа с призыванием друзей
    /// </summary>
    public DateTime LastInviteSocialPopupShowDate
    {
        get
        {
            return CustomPlayerPrefs.GetDateTime("last_invite_popup_date", DateTime.MinValue);
        }

        set
        {
            CustomPlayerPrefs.SetDateTime("last_invite_popup_date", value, true);
        }
    }

    /// <summary>
    /// Доступен для показа оффер с рейтом игры
    /// </summary>
    private bool IsRateUsAvailable
    {
        get
        {
            // Compares calendar dates only, so a show at 23:59 still allows another at 00:01 the
            // next day.
            bool result = LastRateUsPopupShowDate.Date != DateTimeNowWithOffSet.Date;
            result &= !CachedProgressManager.IsGameEstimate;
            // Also requires more than one match in the current session and a best score above 100.
            result &= LevelManager.Instance.CurrentSessionMatchesCount > 1;
            result &= ProgressManager.Instance.BestScore > 100;

            // Reading this property while it is true stamps the current date, so a second read on
            // the same day returns false. The hide handler stamps the date again later.
            if (result)
            {
                LastRateUsPopupShowDate = DateTimeNowWithOffSet;
            }

            return result;
        }
    }

    /// <summary>
    /// Доступен ли оффер подписки
    /// </summary>
    public bool IsAutoRenewableSubscriptionAvailable
    {
        get
        {
            return false;
        }
    }

    /// <summary>
    /// Доступность подписки после саппорт контента в кросснативе
    /// </summary>
    public bool IsAutoRenewableSubscriptionAfterCrosspromoAvailable
    {
        get
        {
            return false;
        }
    }

    /// <summary>
    /// Доступен ли оффер с социальной подпиской
    /// </summary>
    private bool IsSubscribeAvailable
    {
        get
        {
            // The social-subscription offer is due only on exactly the eighth battle, and only
            // while the gift has not been opened.
            bool result = !CachedProgressManager.IsInstagramGiftWasOpened;
            result &= CachedProgressManager.BattleCount == 8;

            if (result)
            {
                // The weapon lookup runs only after the earlier checks pass. The offer is dropped
                // if the player already owns the gun whose BuyType is Subscribe.
                result &= !CachedProgressManager.OpenedGuns.Contains(ContentManager.Instance.AllGUIWeapons.Find(item => item.BuyType == GunShopType.Subscribe).GunType);
            }

            return result;
        }
    }


    /// <summary>
    /// Доступен ли оффер с социальной подпиской после 10 боёв
    /// </summary>
    private bool IsSubscribeAvailableAfterTenMatchesAvailable
    {
        get
        {
            bool result = !CachedProgressManager.IsInstagramGiftWasOpened;
            // This repeatable variant needs more than ten battles, more than 24 hours since the
            // last subscription popup, and exactly the third match of the current session.
            result &= CachedProgressManager.BattleCount > 10;

            if (result)
            {
                result &= !CachedProgressManager.OpenedGuns.Contains(ContentManager.Instance.AllGUIWeapons.Find(item => item.BuyType == GunShopType.Subscribe).GunType);
            }

            result &= (DateTimeNowWithOffSet - LastSubscriptionSocialPopupShowDate).TotalSeconds > SECONDS_IN_DAY;
            result &= LevelManager.Instance.CurrentSessionMatchesCount == 3;

            return result;
        }
    }

    /// <summary>
    /// Есть ли возможность получить монетки при входе из за бездействия
    /// </summary>
    public bool IsNonActiveRewardAvailable
    {
        get
        {
            // A positive amount stored by CalculateNonActiveReward means an idle reward is
            // waiting.
            return ShouldGetCoinsOnNotActiveReward > 0;
        }
    }

    /// <summary>
    /// Доступен ли оффер с приглашением друзей
    /// </summary>
    private bool IsInviteAvailable
    {
        get
        {
            // The invite offer is due on exactly the twentieth battle, while fewer than five
            // invites have been made and the invite gun is not owned.
            bool result = CachedProgressManager.InviteCount < 5;
            result &= CachedProgressManager.BattleCount == 20;

            if (result)
            {
                result &= !CachedProgressManager.OpenedGuns.Contains(ContentManager.Instance.AllGUIWeapons.Find(item => item.BuyType == GunShopType.Invite).GunType);
            }

            return result;
        }
    }



    private bool IsInviteAfterTenMatchesAvailable
    {
        get
        {
            // This repeatable invite variant uses the same gates as the subscription one: more
            // than ten battles, over a day since the last invite popup, and the third match of the
            // session.
            bool result = CachedProgressManager.InviteCount < 5;
            result &= CachedProgressManager.BattleCount > 10;

            if (result)
            {
                result &= !CachedProgressManager.OpenedGuns.Contains(ContentManager.Instance.AllGUIWeapons.Find(item => item.BuyType == GunShopType.Invite).GunType);
            }
            result &= (DateTimeNowWithOffSet - LastInviteSocialPopupShowDate).TotalSeconds > SECONDS_IN_DAY;
            result &= LevelManager.Instance.CurrentSessionMatchesCount == 3;

            return result;
        }
    }

    /// <summary>
    /// Доступен ли межстраничный баннер (раз в 25 сек)
    /// </summary>
    private bool IsInterstitialAvailable
    {
        get
        {
            bool result = true;
            
            // Uses DateTime.Now rather than the shifted clock, so the debug offset buttons do not
            // affect the 25-second cooldown.
            result &= (DateTime.Now - LastInterstisial).TotalSeconds > 25;
            result &= !ProgressManager.Instance.NoAdsBought;
            result &= ProgressManager.Instance.BattleCount > 3;
            // An interstitial is skipped whenever a proposal popup has been chosen. This is why
            // the state-change handler sets CurrentProposalPopupType before checking this
            // property.
            result &= CurrentProposalPopupType == ProposalPopupType.None;

            return result;
        }
    }

    /// <summary>
    /// День и время последнего показа попапа с просьбой оценить игру
    /// </summary>
    private DateTime LastRateUsPopupShowDate
    {
        get
        {
            return CustomPlayerPrefs.GetDateTime("last_show_rate_us_popup_date", DateTime.MinValue);
        }

        set
        {
            CustomPlayerPrefs.SetDateTime("last_show_rate_us_popup_date", value, true);
        }
    }

    /// <summary>
    /// Дата закрытия игры для подсчета приема награды за не активна
    /// </summary>
    public DateTime DateOfGameClose
    {
        get
        {
            // Defaults to the current time, so on a first launch the gap is near zero and no idle
            // reward is calculated.
            return CustomPlayerPrefs.GetDateTime("date_of_game_close", DateTime.Now);
        }

        set
        {
            CustomPlayerPrefs.SetDateTime("date_of_game_close", value, true);
        }
    }

    /// <summary>
    /// Количество монет для получения за простой
    /// </summary>
    public int ShouldGetCoinsOnNotActiveReward
    {
        get
        {
            // The coin amount of the pending idle reward, persisted in prefs and written by
            // CalculateNonActiveReward.
            return CustomPlayerPrefs.GetInt("should_get_coins_reward", 0);
        }

        set
        {
            CustomPlayerPrefs.SetInt("should_get_coins_reward", value, true);
        }
    }

    /// <summary>
    /// A positive value makes CheckLevelReward open the mission reward popup when the game is in
    /// the menu.
    /// </summary>
    public int ShouldGetCoinsOnLevelReward
    {
        get
        {
            return CustomPlayerPrefs.GetInt("should_get_coins_level_reward", 0);
        }

        set
        {
            CustomPlayerPrefs.SetInt("should_get_coins_level_reward", value, true);
        }
    }

    /// <summary>
    /// Последний межстраничный баннер
    /// </summary>
    public DateTime LastInterstisial
    {
        // Kept only in memory, not in prefs; OnEnable and the ad callbacks refresh it.
        get;

        set;
    }

    #region MonoBehaviour

    private void OnEnable()
    {
        // These handlers are removed in OnDisable, so the subscriptions follow the enabled state.
        CustomGUI.OnDebugGUI += CustomGUI_OnDebugGUI;
        GameManager.OnGameStateChanged += GameManager_OnGameStateChanged;
        GameManager.OnGameFocus += GameManager_OnGameFocus;
        GUIPopupManager.OnPopupHide += GuiPopupManager_OnPopupHide;
        AdvertisingManager.OnVideoAdFinish += AdvertisingManager_OnVideoAdFinish;
        AdvertisingManager.OnInterstitialShow += AdvertisingManager_OnInterstitialShow;

        // Runs before LastInterstisial is set, and uses the close time saved by the previous
        // OnDisable.
        CalculateNonActiveReward();

        // Чтобы не было сразу набежавшего интегера
        LastInterstisial = DateTime.Now;
    }

    private void AdvertisingManager_OnInterstitialShow(bool isShow)
    {
        // A false report from the interstitial event restarts the 25-second cooldown.
        if (!isShow)
        {
            LastInterstisial = DateTime.Now;
        }
    }

    private void AdvertisingManager_OnVideoAdFinish(bool isFinish)
    {
        // A finished video ad also restarts the interstitial cooldown, so an interstitial cannot
        // follow it within 25 seconds.
        if (isFinish)
        {
            LastInterstisial = DateTime.Now;
        }
    }

    private void OnDisable()
    {
        CustomGUI.OnDebugGUI -= CustomGUI_OnDebugGUI;
        GameManager.OnGameStateChanged -= GameManager_OnGameStateChanged;
        GameManager.OnGameFocus -= GameManager_OnGameFocus;
        GUIPopupManager.OnPopupHide -= GuiPopupManager_OnPopupHide;
        AdvertisingManager.OnVideoAdFinish -= AdvertisingManager_OnVideoAdFinish;
        AdvertisingManager.OnInterstitialShow -= AdvertisingManager_OnInterstitialShow;

        // Saved on the shifted clock; CalculateNonActiveReward measures the idle gap from this
        // time on the next enable.
        DateOfGameClose = DateTimeNowWithOffSet;
    }

    private void Update()
    {
        deltaUnscalledTime += Time.unscaledDeltaTime;
        if (deltaUnscalledTime >= 1)
        {
            // Resetting to zero rather than subtracting one drops the leftover fraction, so ticks
            // come slightly more than one second apart.
            deltaUnscalledTime = 0;
            ChangeProposalTime();
        }
    }

    #endregion

    #region public

    /// <summary>
    /// Возвращает тип проблематики, подходящий условиям, по приоритету типов
    /// </summary>
    public ProposalType GetProposalType()
    {
        // Checks types in inspector order. ProposalMenuConditionByType can only be true for
        // TimerChest.
        foreach (ProposalType item in proposalsPriority)
        {
            if (ProposalMenuConditionByType(item))
            {
                return item;
            }
        }

        // With no match, or an empty list, TimerChest is returned anyway, so listeners always get
        // a countdown.
        return ProposalType.TimerChest;
    }

    /// <summary>
    /// Возвращает тип попапа, подходящего по условиям, в соответствии с приоритетом типов
    /// </summary>
    /// <returns></returns>
    public ProposalPopupType GetProposalPopupType()
    {
        // Returns None when nothing qualifies. Reaching Rate in the loop reads IsRateUsAvailable,
        // which can stamp the rate-us date as a side effect.
        foreach (var item in proposalPopupPriority)
        {
            if (ProposalPopupConditionByType(item))
            {
                return item;
            }
        }

        return ProposalPopupType.None;
    }

    /// <summary>
    /// Возвращает строку с оставшимся до предложения временем
    /// </summary>
    public string GetProposalTimeString(TimeSpan time)
    {
        // A zero or negative time shows the localized bonus-available text instead of a countdown.
        if (time <= TimeSpan.Zero)
        {
            return CachedLocalisationManager.GetTextByKey(LocalizationKeys.BONUS_AVAILABLE);
        }

        // Only the Hours component is used, so whole days are dropped: 1 h 5 min 9 s gives "01 :
        // 05 : 09", but 26 h would show "02". The timer chest wait never exceeds 240 minutes.
        return string.Format("{0} : {1} : {2}", time.Hours.ToString("00"), time.Minutes.ToString("00"), time.Seconds.ToString("00"));
    }

    /// <summary>
    /// Возвращает префаб предложения по его типу
    /// </summary>
    public ProposalBase GetProposalPrefabWithType(ProposalType type)
    {
        // A linear search that returns the first prefab of the given type, or null when none
        // matches.
        foreach (ProposalBase prefab in proposalsPrefabs)
        {
            if (prefab.Type == type)
            {
                return prefab;
            }
        }

        return null;
    }

    public OnStartAppProposalType GenerateOnStartAppProposal()
    {
        // Checks run in order and the first match wins: the free subscription offer first, then
        // the daily gift after at least one battle, then a pending subscription reward in the
        // menu, then the idle reward in the menu.
        if (IsSuperFoolishPopupAvailable)
        {
            return OnStartAppProposalType.FirstLaunchSubscription;
        }
        else if (GiftManager.Instance.IsGiftAvailable && ProgressManager.Instance.BattleCount >= 1)
        {
            return OnStartAppProposalType.DailyGift;
        }
        else if (SubscriptionManager.Instance.IsSubscriptionActive
            && SubscriptionManager.Instance.SubscriptionRewardCount > 0
            && GameManager.Instance.CurrentGameState == GameState.Menu
            && ProgressManager.Instance.BattleCount > 0)
        {
            return OnStartAppProposalType.SubscriptionReward;
        }
        else if (
            IsNonActiveRewardAvailable && GameManager.Instance.CurrentGameState == GameState.Menu)
        {
            return OnStartAppProposalType.GetReward;
        }

        return OnStartAppProposalType.None;
    }

    /// <summary>
    /// Оповещает о событии изменения доступного времени для получения бонуса у проблемы с самым высоким приоритетом
    /// </summary>
    public void ChangeProposalTime()
    {
        // Skips the priority scan and the formatting when nobody is listening.
        if (ProposalTimeChange != null)
        {
            ProposalType currentHighestProposal = GetProposalType();
            TimeSpan timeNeedToProposalAviable = ProposalTimeNeedWithType(currentHighestProposal);
            string proposalTime = GetProposalTimeString(timeNeedToProposalAviable);

            ProposalTimeChange(proposalTime, currentHighestProposal);
        }
    }

    /// <summary>
    /// Проверяет, нужно ли положить награду за задание
    /// </summary>
    public void CheckLevelReward()
    {
        // Fires only in the menu state, so a pending mission reward waits until the player returns
        // there.
        if (ShouldGetCoinsOnLevelReward > 0 && GameManager.Instance.CurrentGameState == GameState.Menu)
        {
            ShowRewardPopupByType(X2PopupType.Mission);
        }
    }

    #endregion

    #region private

    private bool ProposalMenuConditionByType(ProposalType proposalType)
    {
        // Only TimerChest has a condition; every other type is reported as unavailable.
        bool result = false;

        switch (proposalType)
        {
            case ProposalType.TimerChest:
                result = IsTimerChestAvailable;
                break;
            default:
                break;
        }

        return result;
    }

    #region Реворд за не активность

    /// <summary>
    /// Высчитывает количество монет, которое получит игрок за отсутствие активности
    /// </summary>
    private void CalculateNonActiveReward()
    {
        // With defaults of 20 to 1440 minutes and 30 to 150 coins the slope is 120/1420, about
        // 0.0845. A 600-minute gap gives about 79.0, stored as 80; 1440 minutes or more gives
        // 150. The minutes above the minimum are multiplied.
        // Gaps at or under the minimum leave a pending reward untouched, and longer gaps overwrite
        // it.
        if ((DateTimeNowWithOffSet - DateOfGameClose).TotalMinutes > MinRewardMinuties)
        {
            // The gap is truncated to whole minutes and then clamped, so a 5000-minute absence is
            // treated as MaxRewardMinuties.
            int minutesAway = Mathf.Clamp((int)(DateTimeNowWithOffSet - DateOfGameClose).TotalMinutes, MinRewardMinuties, MaxRewardMinuties);
            float coinsPerMinute = ((float)(MaxRewardValue - MinRewardValue) / (float)(MaxRewardMinuties - MinRewardMinuties));
            float coinsToGet = coinsPerMinute * (minutesAway - MinRewardMinuties) + MinRewardValue;
            // Rounds to the nearest multiple of five, with an exact half rounding down. For
            // example, 77.4 has remainder 2.4 and gives 75; 77.5 has remainder 2.5 and also gives
            // 75; 82.6 has remainder 2.6 and gives 85.
            ShouldGetCoinsOnNotActiveReward = coinsToGet % 5 > 2.5 ? ((int)(coinsToGet / 5)) * 5 + 5 : ((int)(coinsToGet / 5)) * 5;
        }
    }

    #endregion

    #region Проверка, подходящий ли тип проблемы под условия

    private bool ProposalPopupConditionByType(ProposalPopupType popupType)
    {
        // Types without a case here, including None, stay false.
        bool result = false;

        switch (popupType)
        {
            case ProposalPopupType.AutoRenewableSubscription:
                result = IsAutoRenewableSubscriptionAvailable;
                result = false;
                break;

            case ProposalPopupType.Rate:
                // Reading IsRateUsAvailable can save the current date even if the popup is never
                // opened afterwards.
                result = IsRateUsAvailable;
                break;

            case ProposalPopupType.Invite:
                result = IsInviteAvailable || IsInviteAfterTenMatchesAvailable;
                result = false;
                break;

            case ProposalPopupType.Subscribe:
                result = IsSubscribeAvailable || IsSubscribeAvailableAfterTenMatchesAvailable;
                result = false;
                break;

            case ProposalPopupType.NonActiveReward:
                // The idle reward popup is selected whenever a positive pending amount is stored.
                result = IsNonActiveRewardAvailable;
                break;
        }

        return result;
    }

    #endregion

    private TimeSpan ProposalTimeNeedWithType(ProposalType proposalType)
    {
        // Only TimerChest has a wait. Other types report zero, which GetProposalTimeString shows
        // as the bonus-available text.
        TimeSpan timeNeed = TimeSpan.Zero;

        switch (proposalType)
        {
            case ProposalType.TimerChest:
                timeNeed = TimerChestTimeNeed;
                break;

            default:
                break;
        }

        return timeNeed;
    }

    #region Show

    /// <summary>
    /// Показывает попап, в соответствии с типом, если такого не было ранее показано
    /// </summary>
    private void ShowProposalPopupWithType(ProposalPopupType type)
    {
        // Only one proposal popup is shown at a time; a request made while one is open is ignored.
        if (currentPopup == null)
        {
            PopupType popup = PopupType.None;

            switch (type)
            {
                case ProposalPopupType.Rate:
                    popup = PopupType.RateUS;
                    break;

                case ProposalPopupType.Invite:
                    popup = PopupType.InviteFriends;
                    break;

                case ProposalPopupType.Subscribe:
                    popup = PopupType.Subscribe;
                    break;

                case ProposalPopupType.AutoRenewableSubscription:
                    popup = PopupType.AutoRenewableSubscription;
                    break;

                case ProposalPopupType.NonActiveReward:
                    popup = PopupType.X2Reward;
                    break;

            }

            // None and unmapped types open nothing and raise no event.
            if (popup != PopupType.None)
            {
                currentPopup = GUIPopupManager.Instance.ShowPopup(popup);
                // This hide subscription is what later clears currentPopup and stamps the
                // last-shown date.
                currentPopup.OnHide += GUIPopup_OnHide;

                if (OnProposalShow != null)
                {
                    // True tells listeners a proposal popup is up; GUIPopup_OnHide later sends the
                    // matching false.
                    OnProposalShow(true);
                }
            }
        }
    }

    #endregion

    /// <summary>
    /// Сработает, когда кручничок выползет из последнего закрывающего попапа
    /// </summary>
    private void GUIPopup_OnHide(GUIPopup popup)
    {
        // Ignores hides of popups that were not opened here.
        if (currentPopup == popup)
        {
            // Unsubscribes before clearing the reference, so the handler is not left attached to a
            // closed popup.
            currentPopup.OnHide -= GUIPopup_OnHide;
            currentPopup = null;

            switch (popup.TypePopup)
            {
                case PopupType.AutoRenewableSubscription:
                    // Each popup type stamps its own last-shown date on the shifted clock; the
                    // day-gap and same-day checks read these dates next time.
                    LastAutoRenewableSubscriptionPopupShowDate = DateTimeNowWithOffSet;
                    WasFirstAutoRenewableSubscriptionPopup = true;
                    break;

                case PopupType.RateUS:
                    LastRateUsPopupShowDate = DateTimeNowWithOffSet;
                    break;

                case PopupType.InviteFriends:
                    LastInviteSocialPopupShowDate = DateTimeNowWithOffSet;
                    break;

                case PopupType.Subscribe:
                    LastSubscriptionSocialPopupShowDate = DateTimeNowWithOffSet;
                    break;
                default:
                    break;
            }

            if (OnProposalShow != null)
            {
                OnProposalShow(false);
            }
        }
    }

    #region Events

    /// <summary>
    /// Обрабатывает окончание сессии, для возможности показа оффера в главном меню в дальнейшем,
    /// а так же показ межстраничного баннера
    /// </summary>
    private void GameManager_OnGameStateChanged(GameState prevGameState, GameState state)
    {
        #region Показ баннера

        // In mission mode, leaving play for the mission list, result or completion screen may show
        // an interstitial straight away.
        if ((prevGameState == GameState.Game || prevGameState == GameState.RetryByAD) &&
            LevelManager.Instance.CurrentGameMode == GameMode.MissionGame)
        {
            if ((state == GameState.Missions || state == GameState.Result || state == GameState.MissionCompleted) &&
                IsInterstitialAvailable)
            {
                AdvertisingManager.Instance.ShowInterstitial();
            }
        }

        // After a result screen or an ad retry, the handler continues only when the new state is
        // the menu; any other target state ends it here.
        if (prevGameState == GameState.Result || prevGameState == GameState.RetryByAD)
        {
            if (state != GameState.Menu)
            {
                return;
            }

            // Chosen before the interstitial check, so a selected proposal popup blocks the
            // interstitial.
            CurrentProposalPopupType = GetProposalPopupType();

            if (IsInterstitialAvailable)
            {
                AdvertisingManager.Instance.ShowInterstitial();
            }

            // Does nothing when the type is None or a proposal popup is still open.
            ShowProposalPopupWithType(CurrentProposalPopupType);
        }

        #endregion Показ баннера
        #region Показ благодарностей и наград в меню
        
        else if (prevGameState == GameState.Daily)
        {
            // Coming from the daily screen, at most one item is shown: the subscription diamond
            // reward first, otherwise the idle reward in the menu, otherwise the mission reward
            // check.
            if (SubscriptionManager.Instance.IsSubscriptionActive &&
                SubscriptionManager.Instance.SubscriptionRewardCount > 0)
            {
                GUIManager.ShowPopup(PopupType.DiamondReward);
            }
            else if (IsNonActiveRewardAvailable && state == GameState.Menu)
            {
                ShowRewardPopupByType(X2PopupType.Reward);
            }
            else
            {
                CheckLevelReward();
            }
        }
        
        #endregion
    }

    /// <summary>
    /// Обрабатывает окончание сессии, для сохранения кликнул ли пользователь
    /// по оферу или нет
    /// </summary>
    private void GameManager_OnGameFocus(bool isFocus)
    {
        // The stored number is cast straight to the enum, so it must match ProposalPopupType
        // values.
        ProposalPopupType popupOpenedType = (ProposalPopupType)CachedProgressManager.OpenedProposalType;

        // On regaining focus with an offer recorded as opened, that offer is treated as acted on.
        if (isFocus && popupOpenedType != ProposalPopupType.None)
        {
            switch (popupOpenedType)
            {
                case ProposalPopupType.Rate:
                    CachedProgressManager.IsGameEstimate = true;
                    break;

                case ProposalPopupType.Subscribe:
                    // Subscribe grants the subscription gun and marks the gift as opened, which
                    // turns off both subscribe offers.
                    CachedProgressManager.AddNewGun(ContentManager.Instance.AllGUIWeapons.Find(item => item.BuyType == GunShopType.Subscribe).GunType);
                    CachedProgressManager.IsInstagramGiftWasOpened = true;
                    break;
            }

            // Cleared so the same offer is not credited again on the next focus change.
            CachedProgressManager.OpenedProposalType = 0;
        }
    }

    /// <summary>
    /// Обработка показа награды за не активность и награды за задание
    /// </summary>
    private void GuiPopupManager_OnPopupHide(PopupType type)
    {
        // Runs after every popup hide, of any type: a pending idle reward is offered first,
        // otherwise the mission reward check runs.
        if (IsNonActiveRewardAvailable && GameManager.Instance.CurrentGameState==GameState.Menu)
        {
            ShowRewardPopupByType(X2PopupType.Reward);
        }
        else
        {
            CheckLevelReward();
        }
    }

    /// <summary>
    /// Показываивает попап с наградой
    /// </summary>
    public void ShowRewardPopupByType(X2PopupType type)
    {
        // The shown popup is cast with as; if it is not an X2Popup, nothing is initialised.
        X2Popup rewardPopup = GUIManager.ShowPopup(PopupType.X2Reward) as X2Popup;

        if (rewardPopup != null)
        {
            // Mission and Reward initialise the same way, passing the type through. Other
            // X2PopupType values leave the popup uninitialised.
            switch (type)
            {
                case X2PopupType.Mission:
                    rewardPopup.InitPopup(type, null);
                    break;
                case X2PopupType.Reward:
                    rewardPopup.InitPopup(type, null);
                    break;
            }
        }
    }
    #endregion

    #region Custom OnGUI

    /// <summary>
    /// Отладочные элементы управления для сдвига времени
    /// </summary>
    private void CustomGUI_OnDebugGUI()
    {
        // The hour and day buttons change TimeSpanOffset, and so every check built on
        // DateTimeNowWithOffSet, but not the interstitial cooldown. The coin buttons change the
        // balance by 1000 either way.
        if (GUI.Button(new Rect(250f, Screen.height - 100, 100f, 50f), "+ 1h"))
        {
            TimeSpanOffset += TimeSpan.FromHours(1);
        }

        if (GUI.Button(new Rect(100f, Screen.height - 100, 100f, 50f), "- 1h"))
        {
            TimeSpanOffset += TimeSpan.FromHours(-1);
        }

        if (GUI.Button(new Rect(250f, Screen.height - 50, 100f, 50f), "+ day"))
        {
            TimeSpanOffset += TimeSpan.FromDays(1);
        }

        if (GUI.Button(new Rect(100f, Screen.height - 50, 100f, 50f), "- day"))
        {
            TimeSpanOffset += TimeSpan.FromDays(-1);
        }

        if (GUI.Button(new Rect(100f, Screen.height - 200, 150f, 100f), "- 1000c"))
        {
            CachedProgressManager.AddCoins(-1000);
        }

        if (GUI.Button(new Rect(250f, Screen.height - 200, 150f, 100f), "+ 1000c"))
        {
            CachedProgressManager.AddCoins(1000);
        }
    }
    #endregion

    #endregion
}
