/*
 * Shows the daily gift calendar and the gift due now. Awake builds a 3×5 grid of cells from the
 * gift manager's sequence, then fills the large current-reward display using the current gift
 * number. The claim button and Android back both raise OnGiftClaimed with the current gift info,
 * play a sound and block input. After a delay of 1, input is re-enabled and the state switches to
 * Menu. The screen hands out nothing itself; listeners of the event act on the claim.
 */
using System;
using UnityEngine;

public class DailyScreen : GUIScreen
{
    /// <summary>
    /// A static event raised on each claim with the gift shown as current.
    /// </summary>
    public static event Action<GiftInfo> OnGiftClaimed;

    private const int COLUMNS_COUNT = 5;
    private const int ROWS_COUNT = 3;

    [SerializeField]
    private GUIDailyCell dailyCellPrefab;
    [SerializeField]
    private Transform[] cellsParents;
    [SerializeField]
    private GUILayouter rootLayouter;

    [Header("Current Reward")]
    [SerializeField]
    private tk2dSprite currentRewardSprite;
    [SerializeField]
    private tk2dTextMesh currentRewardText;
    [SerializeField]
    private tk2dUIItem claimButton;
    [SerializeField]
    private tk2dTextMesh rewardLabel;
    [SerializeField]
    private GameObject rewardRoot;
    [SerializeField]
    private GameObject bottomRewardSprite;

    /// <summary>
    /// The GiftManager singleton, fetched lazily and used by CreateSequence; SetCurrentReward reads
    /// the singleton directly.
    /// </summary>
    GiftManager cachedGiftManager;
    GiftManager CachedGiftManager
    {
        get
        {
            if (cachedGiftManager == null)
            {
                cachedGiftManager = SingletonMonoBehaviour<GiftManager>.Instance;
            }
            return cachedGiftManager;
        }
    }

    private GiftInfo currentInfo;

    void Awake()
    {
        CreateSequence();
        SetCurrentReward();
    }

    void OnEnable()
    {
        claimButton.OnClick += ClaimButton_OnClick;
        GUIManager.OnAndroidBackPressedAtScreen += ClaimButton_OnClick;
    }

    void OnDisable()
    {
        claimButton.OnClick -= ClaimButton_OnClick;
        GUIManager.OnAndroidBackPressedAtScreen -= ClaimButton_OnClick;
    }

    private void CreateSequence()
    {
        var sequenceNumber = 0;

        for (var r = 0; r < ROWS_COUNT; r ++)
        {
            for (var c = 0; c < COLUMNS_COUNT; c++)
            {
                // Row-major index: row 1, column 2 gives 2 + 1 * 5 = 7. Indices 0 to 14 are read,
                // so the sequence needs at least 15 entries and cellsParents needs one parent per
                // row.
                sequenceNumber = c + r * COLUMNS_COUNT;
                var info = CachedGiftManager.GiftSequence.info[sequenceNumber];
                var cell = Instantiate(dailyCellPrefab, cellsParents[r]);
                // Settings are indexed by the gift type's integer value.
                cell.InitCell(sequenceNumber, info, CachedGiftManager.Settings[(int)info.giftType]);
            }
        }

        // The layout is updated once, after every cell has been added.
        rootLayouter.UpdateLayout();
    }

    private void SetCurrentReward()
    {
        // The current gift number picks the entry in the same sequence; the day shown is number +
        // 1.
        var number = SingletonMonoBehaviour<GiftManager>.Instance.CurrentGiftNumber;
        currentInfo = SingletonMonoBehaviour<GiftManager>.Instance.GiftSequence.info[number];
        var settings = SingletonMonoBehaviour<GiftManager>.Instance.Settings[(int)currentInfo.giftType];

        switch (currentInfo.giftType)
        {
            // Gun reward: the weapon sprite is tilted 30 degrees and uses the weapon's own daily
            // scale, and the reward label root and the bottom sprite are hidden.
            case DailyGiftType.Gun:
                var wepon = SingletonMonoBehaviour<ContentManager>.Instance.GetGUIWeaponByType(currentInfo.gunType);
                currentRewardSprite.SetSprite(settings.collection, wepon.WeaponSpriteName);
                currentRewardSprite.transform.localEulerAngles = Vector3.forward * 30;
                currentRewardSprite.transform.localScale = Vector3.one * wepon.ScaleDailyCurrent;

                rewardRoot.SetActive(false);
                bottomRewardSprite.SetActive(false);
                break;
            // Coins reward: the sprite is moved up by 20 retina-scaled units and scaled to the
            // settings scale + 0.3, and the label shows the value. Any other type leaves the
            // sprite as it is.
            case DailyGiftType.Coins:
                currentRewardSprite.SetSprite(settings.collection, settings.spriteName);
                currentRewardSprite.transform.localEulerAngles = Vector3.forward * 0;
                currentRewardSprite.transform.position += Vector3.up * 20 * GameManager.RetinaMultiplier;
                currentRewardSprite.transform.localScale = Vector3.one * (settings.scale + 0.3f);
                rewardLabel.text = currentInfo.rewardValue.ToString();
                break;
        }

        // The localized DAY text is followed directly by the 1-based number with no separator, so
        // number 0 gives the prefix plus "1".
        var rewardText = new System.Text.StringBuilder(SingletonMonoBehaviour<LocalisationManager>.Instance.GetTextByKey(LocalizationKeys.DAY));
        rewardText.Append(number + 1);
        currentRewardText.text = rewardText.ToString();
    }

    private void ClaimButton_OnClick()
    {
        GUIManager.InputDisable(this);
        // Unsubscribing stops a further Android back press from claiming again. The claim button
        // stays subscribed until OnDisable.
        GUIManager.OnAndroidBackPressedAtScreen -= ClaimButton_OnClick;

        if (OnGiftClaimed != null)
        {
            OnGiftClaimed(currentInfo);
        }

        SingletonMonoBehaviour<AudioManager>.Instance.PlaySingleAudioWithKey("CLAIM_GIFT");
        Scheduler.Instance.CallMethodWithDelay(this, () =>
        {
            GUIManager.InputEnable(this);
            GameManager.Instance.CurrentGameState = GameState.Menu;
        }, 1);
    }
}
