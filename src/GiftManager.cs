using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Daily gift calendar: a gift is due a day after the last claim, and each claim moves one day
/// along a 15-day sequence. After the last day the next sequence in the list starts.
/// </summary>
public class GiftManager : SingletonMonoBehaviour<GiftManager>
{
    private const int GIFTS_IN_SEQUENCE = 15;

    [SerializeField]
    private List<SequenceFields> giftSequences;

    /// <summary>
    /// Indexed by the DailyGiftType value.
    /// </summary>
    [SerializeField]
    private List<GiftSpriteSettings> settings;

    private ProgressManager cachedProgressManager;

    #region Properties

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
    /// Zero-based day of the gift that the next claim gives.
    /// </summary>
    public int CurrentGiftNumber
    {
        get
        {
            return CachedProgressManager.LastGiftNumber;
        }
    }

    public SequenceFields GiftSequence
    {
        get
        {
            return giftSequences[CachedProgressManager.LastGiftStruct % giftSequences.Count];
        }
    }

    public List<GiftSpriteSettings> Settings
    {
        get
        {
            return settings;
        }
    }

    public bool IsGiftAvailable
    {
        get
        {
            return (SingletonMonoBehaviour<ProposalManager>.Instance.DateTimeNowWithOffSet - CachedProgressManager.LastGiftDate).TotalDays >= 1;
        }
    }

    #endregion

    private void OnEnable()
    {
        DailyScreen.OnGiftClaimed += DailyScreen_OnGiftClaimed;
    }

    private void OnDisable()
    {
        DailyScreen.OnGiftClaimed -= DailyScreen_OnGiftClaimed;
    }

    private void DailyScreen_OnGiftClaimed(GiftInfo info)
    {
        switch (info.giftType)
        {
            case DailyGiftType.Coins:
                CachedProgressManager.AddCoins(info.rewardValue);
                break;
            case DailyGiftType.Gun:
                CachedProgressManager.AddNewGun(info.gunType);
                break;
        }

        CachedProgressManager.LastGiftDate = SingletonMonoBehaviour<ProposalManager>.Instance.DateTimeNowWithOffSet;
        CachedProgressManager.ClaimedGiftsCount++;

        int next = CurrentGiftNumber + 1;
        if (next >= GIFTS_IN_SEQUENCE)
        {
            next = 0;
            CachedProgressManager.LastGiftStruct = (CachedProgressManager.LastGiftStruct + 1) % giftSequences.Count;
        }
        CachedProgressManager.LastGiftNumber = next;

        SingletonMonoBehaviour<NotificationManager>.Instance.UpdateNotifications(RidesNotificationType.DailyGift);
    }
}
