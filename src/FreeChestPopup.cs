/*
 * Shows the free timed chest and lets the player claim it, or unlock it early by watching an ad.
 * ProposalManager drives the popup: its ProposalTimeChange event updates the timer text and sets
 * IsAvailable, whose setter switches between the claim, ad-skip and disabled layouts and colours.
 * A single bottom button picks its action by comparing its current colour with the claim and skip
 * colours. Claiming grants coins and advances the chest counter after short delays. Watching an ad
 * moves the last claim time back four hours before asking the manager to recompute.
 */
using System;
using UnityEngine;
using UnityEngine.Analytics;

public class FreeChestPopup : GUIPopup
{
    public static event Action OpenProposal;

    [SerializeField] private tk2dTextMesh timerLabel;
    [SerializeField] private tk2dSprite giftSprite;
    [SerializeField] private tk2dUIItem skipButton;
	[SerializeField] private tk2dSlicedSprite bottomButtonSprite;
    [SerializeField] private TweenScale giftTweenScale;
    [SerializeField] private TweenScale idleTweenScale;

    [SerializeField] private GameObject skipLayout;
    [SerializeField] private GameObject claimLayout;
    [SerializeField] private GameObject skipDisabledLayout;

    [Header("Coins")]
    [SerializeField] private int coinsRewardValue;

    [Header("Button Colors")]
    [SerializeField] private Color claimColor;
    [SerializeField] private Color skipColor;
    [SerializeField] private Color disableSkipColor;

    [Header("Gift colors")]
    [SerializeField] private Color availableGiftColor;
    [SerializeField] private Color disableGiftColor;

    private ProgressManager cachedProgressManager;
    private ProposalManager cachedProposalManager;
    private GameObject idleEffect;

    /// <summary>
    /// When true, the next IsAvailable assignment refreshes every visual even if the value is
    /// unchanged; OnEnable sets it, and the setter clears it.
    /// </summary>
    private bool isAvailable;
    private bool isUpdateImmediate;

    private ProposalManager CachedProposalManager
    {
        get
        {
            if (cachedProposalManager == null)
            {
                cachedProposalManager = ProposalManager.Instance;
            }

            return cachedProposalManager;
        }
    }

    private ProgressManager CachedProgressManager
    {
        get
        {
            if (cachedProgressManager == null)
            {
                cachedProgressManager = ProgressManager.Instance;
            }

            return cachedProgressManager;
        }
    }

    private bool IsAvailable
    {
        set
        {
            if (isAvailable != value || isUpdateImmediate)
            {
                isAvailable = value;
                isUpdateImmediate = false;

                // Skipping by ad is offered only when ProposalManager allows an ad chest and no
                // subscription is active.
                bool enableSkipByAdAvailable = CachedProposalManager.IsAdChestAvailable && !SingletonMonoBehaviour<SubscriptionManager>.Instance.IsSubscriptionActive;

                claimLayout.SetActive(isAvailable);
                skipLayout.SetActive(!isAvailable && enableSkipByAdAvailable);
                skipDisabledLayout.SetActive(!isAvailable && !enableSkipByAdAvailable);
                IdleEffect.SetActive(isAvailable);

                // The button colour encodes the state and SkipButton_OnClick reads it back, so the
                // three serialized colours need to differ for a click to choose the right action.
                bottomButtonSprite.color = isAvailable ? claimColor : (enableSkipByAdAvailable ? skipColor : disableSkipColor);
                idleTweenScale.enabled = isAvailable;

                giftSprite.color = isAvailable ? availableGiftColor : disableGiftColor;
            }
        }
    }

    /// <summary>
    /// Created lazily on first access, which happens the first time the IsAvailable setter applies.
    /// </summary>
    private GameObject IdleEffect
    {
        get
        {
            if (idleEffect == null)
            {
                idleEffect = EffectManager.Instance.PlayEffectWith(EffectType.FreeChestIdle, giftSprite.transform, false);
            }

            return idleEffect;
        }
    }

    protected override void OnEnable()
    {
        skipButton.OnClick += SkipButton_OnClick;
        ProposalManager.ProposalTimeChange += ProposalManager_ProposalTimeChange;

        idleTweenScale.enabled = false;
        giftTweenScale.enabled = false;

        // Forces the next IsAvailable assignment to redraw, because layouts may be stale after the
        // popup was disabled.
        isUpdateImmediate = true;
        base.OnEnable();
    }

    protected override void OnDisable()
    {
        skipButton.OnClick -= SkipButton_OnClick;
        ProposalManager.ProposalTimeChange -= ProposalManager_ProposalTimeChange;
        
        base.OnDisable();
    }

    private void Start()
    {
        // OnEnable runs before Start and sets isUpdateImmediate, so reassigning the current value
        // forces a full redraw; UpdatePopup then makes the manager fire ProposalTimeChange with
        // real data.
        IsAvailable = isAvailable;
        UpdatePopup();
    }

    private void Claim()
    {
        Scheduler.Instance.CallMethodWithDelay(this, () =>
        {
            AudioManager.Instance.PlaySingleAudioWithKey("CLAIM_GIFT");
        }, 0.05f);        

        // If this chest was unlocked by an ad, the ad skip is not offered for the next one;
        // otherwise it becomes available. The ad flag is then reset.
        CachedProposalManager.IsAdChestAvailable = !CachedProposalManager.IsSkipChestByAd;
        CachedProposalManager.IsSkipChestByAd = false;
        
        giftTweenScale.SetBeginStateImmediately();
        giftTweenScale.enabled = true;
        idleTweenScale.enabled = false;

        EffectManager.Instance.PlayEffectWith(EffectType.GetFreeChest, giftSprite.transform, 2f);

        // The achievement gets the counter value before the delayed increment below.
        GameCenterManager.Instance.ReportAchievementProgress("collector", CachedProgressManager.LastTimerChestNumber);

        CachedProgressManager.LastTimerChestDate = CachedProposalManager.DateTimeNowWithOffSet;

        // Coins arrive 0.4 s after the claim, and at 0.9 s the counter increments, the popup
        // refreshes and the button disabled by the click is enabled again.
        Scheduler.Instance.CallMethodWithDelay(this, () =>
        {
            CachedProgressManager.AddCoins(coinsRewardValue);

            Scheduler.Instance.CallMethodWithDelay(this, () =>
            {
                CachedProgressManager.LastTimerChestNumber++;
                UpdatePopup();
                skipButton.enabled = true;

            }, 0.5f);
        }, 0.4f);

        // This check runs immediately, before the delayed increment, so zero means the very first
        // chest was just claimed and notifications are registered; later claims only update the
        // free-chest notification.
        if (CachedProgressManager.LastTimerChestNumber == 0)
        {
            NotificationManager.Instance.Register();
        }
        else
        {
            NotificationManager.Instance.UpdateNotifications(RidesNotificationType.FreeChest);
        }
    }

    private void UpdatePopup()
    {
        CachedProposalManager.ChangeProposalTime();
    }

    private void ProposalManager_ProposalTimeChange(string time, ProposalType type)
    {
        IsAvailable = CachedProposalManager.IsTimerChestAvailable;
        timerLabel.text = time;
    }

    private void SkipButton_OnClick()
    {
        // Disabled at once to block repeated clicks; each branch re-enables it when its action
        // ends.
        skipButton.enabled = false;

        if (bottomButtonSprite.color == claimColor)
        {
            Claim();
        }
        else if (bottomButtonSprite.color == skipColor)
        {   
            Analytics.CustomEvent(AnalyticsKeys.VIDEO_CHEST_START);

            AdvertisingManager.Instance.ShowVideo((isShown) =>
           {
               skipButton.enabled = true;

               if (isShown)
               {
                   Analytics.CustomEvent(AnalyticsKeys.VIDEO_CHEST_FINISHED);

                   CachedProposalManager.IsSkipChestByAd = true;
                   // Records the last claim four hours earlier than now; whether the chest then
                   // becomes available is decided by IsTimerChestAvailable when UpdatePopup
                   // recomputes.
                   CachedProgressManager.LastTimerChestDate = CachedProposalManager.DateTimeNowWithOffSet.AddHours(-4);
                   UpdatePopup();
               }
           });
        }
        else
        {
            // In the disabled-skip state a click does nothing except re-enable the button.
            skipButton.enabled = true;
        }
    }
}
