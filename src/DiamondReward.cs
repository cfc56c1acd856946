/*
 * Shows a coin reward for subscription days and grants it on claim. OnEnable computes the day
 * count and coin total and writes the label; all of this setup is skipped when claimButton is not
 * assigned. Claiming through the button or the Android back button adds the coins, tells
 * SubscriptionManager to claim, hides the popup and sends an analytics event with the day count.
 */
using UnityEngine;
using UnityEngine.Analytics;
using System;
using System.Collections.Generic;

public class DiamondReward : GUIPopup
{
    [SerializeField] private tk2dUIItem claimButton;
    [SerializeField] private tk2dTextMesh coinsLabel;
    
    [SerializeField] private Transform idleEffectTransform;
    
    private int rewardDay;
    private int coinsReward;

    protected override void OnEnable()
    {
        if (claimButton != null)
        {
            claimButton.OnClick += ClaimReward;
            GUIManager.OnAndroidBackPressedAtPopup += ClaimReward;

            // Counts below one are raised to one, so a reward is always granted: with CoinsForDay
            // 50, a count of 3 gives "+150 COINS" and a count of 0 gives "+50 COINS".
            rewardDay = Math.Max(SingletonMonoBehaviour<SubscriptionManager>.Instance.SubscriptionRewardCount, 1);
            coinsReward = SubscriptionManager.Instance.CoinsForDay * rewardDay;
            coinsLabel.text = "+" + coinsReward.ToString() + " COINS";
        }

        base.OnEnable();
    }

    protected override void OnDisable()
    {
        if (claimButton != null)
        {
            claimButton.OnClick -= ClaimReward;
            GUIManager.OnAndroidBackPressedAtPopup -= ClaimReward;
        }
        
        base.OnDisable();
    }
    
    private void Start()
    {
        var effect = EffectManager.Instance.PlayEffectWith(EffectType.GetRewardIdle, idleEffectTransform);
        effect.transform.localScale *= tk2dSystem.IsRetina ? 2f : 1f;
    }

    private void ClaimReward()
    {
        // Detaching the back-button handler first stops another back press from calling
        // ClaimReward again while the popup hides.
        GUIManager.OnAndroidBackPressedAtPopup -= ClaimReward;
        
        ProgressManager.Instance.AddCoins(coinsReward);
        SingletonMonoBehaviour<SubscriptionManager>.Instance.ClaimReward();

        Hide();

        // The logged day count is the value fixed in OnEnable, not a fresh read.
        string eventName = AnalyticsKeys.SUBSCRIPTION_REWARD_FOR_DAYS;
        Dictionary<string, object> parameters = new Dictionary<string, object>
        {
            {AnalyticsKeys.SUBSCRIPTION_REWARD_DAYS, rewardDay}
        };

        Analytics.CustomEvent(eventName, parameters);
    }
}
