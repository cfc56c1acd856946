/*
 * A popup offering a coin reward, either at x1 or multiplied after watching a video ad. InitPopup
 * must run before any claim; it takes the value and multiplier from the proposal manager according
 * to the popup type and fills the texts. The x1 buttons claim at once, and the x2 button claims
 * with the multiplier only if the video was shown. ClaimActions adds coins, zeroes the pending
 * amount, logs analytics, runs the callback once and hides after a delay, re-enabling input when
 * the hide completes.
 */
using System;
using UnityEngine;
using UnityEngine.Analytics;
using Random = UnityEngine.Random;

public class X2Popup : GUIPopup
{
    [SerializeField]
    private tk2dUIItem[] x1Buttons;
    [SerializeField]
    private tk2dUIItem x2Button;

    [SerializeField]
    private tk2dTextMesh[] x1Texts;
    [SerializeField]
    private tk2dTextMesh rewardText;
    [SerializeField]
    protected tk2dTextMesh headerText;
    [SerializeField]
    private tk2dTextMesh multiplierText;
    [SerializeField]
    private tk2dTextMesh xNLabel;

    [SerializeField]
    private GameObject oneButtonLayout;
    [SerializeField]
    private GameObject twoButtonsLayout;

    [SerializeField]
    private Transform idleEffectTransform;

    /// <summary>
    /// Set by InitPopup: the base coin amount and the multiplier used by the x2 button.
    /// </summary>
    protected int rewardValue;
    protected int rewardMultiplier;

    /// <summary>
    /// Invoked at most once per claim and then cleared.
    /// </summary>
    protected Action callback;

    ProposalManager cachedProposalManager;
    protected ProposalManager CachedProposalManager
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

    private X2PopupType CurrentType { get; set; }

    private void Start()
    {
        var effectX2 = SingletonMonoBehaviour<EffectManager>.Instance.PlayEffectWith(EffectType.GetRewardIdle, idleEffectTransform, false);
        // Doubles the effect scale on retina displays.
        effectX2.transform.localScale *= tk2dSystem.IsRetina ? 2.0f : 1.0f;
    }

    protected override void OnEnable()
    {
        base.OnEnable();

        GUIPopupManager.OnOverlayerShow += GuiPopupManager_OnOverlayerShow;

        foreach (var x1Button in x1Buttons)
        {
            x1Button.OnClick += X1Button_OnClick;
        }

        x2Button.OnClick += X2Button_OnClick;

        // The two layouts are mutually exclusive: an active subscription shows the one-button
        // layout, otherwise the two-button layout is shown.
        oneButtonLayout.SetActive(SubscriptionManager.Instance.IsSubscriptionActive);
        twoButtonsLayout.SetActive(!SubscriptionManager.Instance.IsSubscriptionActive);
    }

    protected override void OnDisable()
    {
        base.OnDisable();

        GUIPopupManager.OnOverlayerShow -= GuiPopupManager_OnOverlayerShow;

        foreach (var x1Button in x1Buttons)
        {
            x1Button.OnClick -= X1Button_OnClick;
        }

        x2Button.OnClick -= X2Button_OnClick;
    }

    /// <summary>
    /// Each type fills rewardValue and the header from the coins pending for it.
    /// </summary>
    public virtual void InitPopup(X2PopupType type, Action claimCallback = null)
    {
        // Stays empty for any type other than Mission or Reward, and those types keep rewardValue
        // and rewardMultiplier from the previous call.
        string headerKey = string.Empty;

        callback = claimCallback;
        CurrentType = type;

        switch (type)
        {
            case X2PopupType.Mission:
                rewardValue = CachedProposalManager.ShouldGetCoinsOnLevelReward;
                rewardMultiplier = CachedProposalManager.MultiplierOnPopup;
                headerKey = "ui.popup.x2.missionreward";
                break;
            case X2PopupType.Reward:
                rewardValue = CachedProposalManager.ShouldGetCoinsOnNotActiveReward;
                // The Reward type is capped by MaxRewardValue; a pending 500 with a maximum of 300
                // becomes 300.
                rewardValue = Mathf.Min(rewardValue, CachedProposalManager.MaxRewardValue);
                rewardMultiplier = CachedProposalManager.RewardMultiplier;
                headerKey = "ui.popup.x2.getreward";
                break;
        }

        SingletonMonoBehaviour<AudioManager>.Instance.PlaySingleAudioWithKey("MISSIONS_ACHIEVEMENT");

        var reward = new System.Text.StringBuilder(rewardValue.ToString());

        reward.Append(" ");
        reward.Append(LocalisationManager.Instance.GetTextByKey("ui.popup.x2.coins"));
        rewardText.text = reward.ToString();
        // Shows the product, for example 300 * 2 = "600", while xNLabel shows "x2".
        multiplierText.text = (rewardValue * rewardMultiplier).ToString();
        var xNText = new System.Text.StringBuilder("x");
        xNText.Append(rewardMultiplier.ToString());
        xNLabel.text = xNText.ToString();
        headerText.text = LocalisationManager.LocalizedStringOrSource(headerKey);
    }

    protected virtual void OnHideAction()
    {
    }

    private void ClaimActions(int multiplier)
    {
        Scheduler.Instance.CallMethodWithDelay(this, () =>
        {
            SingletonMonoBehaviour<AudioManager>.Instance.PlaySingleAudioWithKey("CLAIM_REWARD");
        }, 0.05f);
        // Coins are added immediately, as rewardValue * multiplier, where the multiplier is 1 for
        // the x1 buttons.
        SingletonMonoBehaviour<ProgressManager>.Instance.AddCoins(rewardValue * multiplier);
        var analytics = string.Empty;
        switch (CurrentType)
        {
            case X2PopupType.Mission:
                // Resetting the pending amount makes the next InitPopup of this type read 0 unless
                // it is refilled elsewhere.
                CachedProposalManager.ShouldGetCoinsOnLevelReward = 0;
                // The event key depends on the multiplier: 1 is logged as a claim without video.
                analytics = multiplier == 1 ? AnalyticsKeys.CLAIM_MISSION_REWARD_WITHOUT_VIDEO : AnalyticsKeys.MISSION_REWARD_VIDEO_FINISHED;
                break;
            case X2PopupType.Reward:
                CachedProposalManager.ShouldGetCoinsOnNotActiveReward = 0;
                analytics = multiplier == 1 ? AnalyticsKeys.CLAIM_RETURN_IN_GAME_REWARD_WITHOUT_VIDEO : AnalyticsKeys.RETURN_IN_GAME_REWARD_VIDEO_FINISHED;
                break;
        }

        if (!string.IsNullOrEmpty(analytics))
        {
            Analytics.CustomEvent(analytics);
        }

        // The hide is delayed by 1. Input is re-enabled only in the hide completion, followed by
        // the OnHideAction hook for subclasses.
        Scheduler.Instance.CallMethodWithDelay(this, () =>
        {
            Hide(
                (control) =>
                {
                    GUIManager.InputEnable(this);
                    OnHideAction();
                });
        }, 1);

        var effectCoins = SingletonMonoBehaviour<EffectManager>.Instance.PlayEffectWith(EffectType.GetCoinsPopup, idleEffectTransform, 2f, true);
        effectCoins.transform.localScale = Vector3.one * GameManager.RetinaMultiplier;

        // The callback runs synchronously, before the delayed hide.
        if (callback != null)
        {
            callback();
            callback = null;
        }
    }

    private void X2Button_OnClick()
    {
        GUIManager.InputDisable(this);
        // If the video is not shown, no reward is given and input is re-enabled so another choice
        // can be made.
        AdvertisingManager.Instance.ShowVideo((isShowed)=>
        {
            if (isShowed)
            {
                ClaimActions(rewardMultiplier);
            }
            else
            {
                GUIManager.InputEnable(this);
            }
        });
    }

    protected void X1Button_OnClick()
    {
        GUIManager.InputDisable(this);
        ClaimActions(1);
    }

    /// <summary>
    /// While the popup is enabled, any overlay shown by the popup manager re-enables input.
    /// </summary>
    private void GuiPopupManager_OnOverlayerShow()
    {
        GUIManager.InputEnable(this);
    }
}
