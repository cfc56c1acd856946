using System;
using UnityEngine;

/// <summary>
/// Keeps the subscription's expiry and pays subscribers coins for every day, counted by the
/// shifted clock of ProposalManager.
/// </summary>
public class SubscriptionManager : SingletonMonoBehaviour<SubscriptionManager>
{
    private const string EXPIRATION_DATE_KEY = "subscription_expiration_date";
    private const string LAST_REWARD_DATE_KEY = "subscription_last_reward_date";

    [SerializeField]
    private int coinsForDay = 100;

    #region Properties

    public int CoinsForDay
    {
        get
        {
            return coinsForDay;
        }
    }

    public bool IsSubscriptionActive
    {
        get
        {
            return Now < ExpirationDate;
        }
    }

    /// <summary>
    /// Calendar days since the last claimed reward while the subscription is active; days left
    /// unclaimed before it runs out are lost.
    /// </summary>
    public int SubscriptionRewardCount
    {
        get
        {
            if (!IsSubscriptionActive)
            {
                return 0;
            }
            return Math.Max((Now.Date - LastRewardDate.Date).Days, 0);
        }
    }

    private DateTime Now
    {
        get
        {
            return SingletonMonoBehaviour<ProposalManager>.Instance.DateTimeNowWithOffSet;
        }
    }

    private DateTime ExpirationDate
    {
        get
        {
            return CustomPlayerPrefs.GetDateTime(EXPIRATION_DATE_KEY, DateTime.MinValue);
        }

        set
        {
            CustomPlayerPrefs.SetDateTime(EXPIRATION_DATE_KEY, value, true);
        }
    }

    private DateTime LastRewardDate
    {
        get
        {
            return CustomPlayerPrefs.GetDateTime(LAST_REWARD_DATE_KEY, DateTime.MinValue);
        }

        set
        {
            CustomPlayerPrefs.SetDateTime(LAST_REWARD_DATE_KEY, value, true);
        }
    }

    #endregion

    /// <summary>
    /// A new subscription rewards its first day at once; a renewal only moves the expiry.
    /// </summary>
    public void SetSubscription(SubscriptionResult result)
    {
        if (!IsSubscriptionActive)
        {
            LastRewardDate = result.purchaseDate.AddDays(-1);
        }
        ExpirationDate = result.expirationDate;
    }

    public void ClaimReward()
    {
        LastRewardDate = Now;
    }
}
