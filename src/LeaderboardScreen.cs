/*
 * Shows the global leaderboard as a scroll list of pooled slots, plus a separate slot for the
 * local player, and switches between score and level sorting. On enable it subscribes to its
 * buttons and scroll view and records analytics and progress flags. It then uses the Scheduler to
 * resize the banner, read the cell heights and call Initialize. Initialize reads data already held
 * by HTTPRequestManager for the chosen sort key: it fills the player's slot through
 * InitializeOurInfo, fills the list through InitializeScroll, and marks the selected sort button.
 * When data for a key is missing, the screen keeps what it showed before.
 */
using System;
using System.Collections.Generic;

using UnityEngine;
using UnityEngine.Analytics;


public class LeaderboardScreen : GUIScreen
{
    #region Constants

    /// <summary>
    /// Extra spacing per row added into the scroll content length; at 0, rows are counted at
    /// exactly the cell height.
    /// </summary>
    private const float SCROLL_VIEW_CELLS_INTERVAL = 0;

    #endregion

    #region Inspector

    [Header("Leaderboard")]
    [SerializeField]
    private LeaderboardSlot leaderboardSlotPrefab;

    [SerializeField]
    private tk2dUIItem backButton;

    [SerializeField]
    private GUILayoutCell parentScrollCell;

    [SerializeField]
    private GUILayoutCell parentOurCell;

    [SerializeField]
    private tk2dUIScrollView leaderScrollView;

    [SerializeField]
    private tk2dUIItem scrollUIItem;

    [SerializeField]
    private GUILayoutCell scrollCell;

    [SerializeField]
    private tk2dUIItem sortScoreButton;

    [SerializeField]
    private tk2dSlicedSprite sortScoreSprite;

    [SerializeField]
    private tk2dUIItem sortLevelButton;

    [SerializeField]
    private tk2dSlicedSprite sortLevelSprite;

    [SerializeField]
    private Color chooseSortColor;

    [SerializeField]
    private Color unChooseSortColor;

    [SerializeField]
    private GUILayoutCell ourLeaderCell;

    #endregion

    /// <summary>
    /// Created on the first InitializeOurInfo and reused on every later sort.
    /// </summary>
    private LeaderboardSlot ourLeaderboardSlot;

    /// <summary>
    /// Pool of list rows, grown as needed and never shrunk; rows past the current count are hidden
    /// instead.
    /// </summary>
    private List<LeaderboardSlot> leaderboardSlots = new List<LeaderboardSlot>();

    /// <summary>
    /// Row and viewport heights are stored divided by RetinaMultiplier, and InitializeScroll
    /// multiplies them back.
    /// </summary>
    private float cellHeight;

    private float scrollCellHeight;

    /// <summary>
    /// Key of the sort on screen; it stays null until Initialize first finds data for a key.
    /// </summary>
    private string currentSortKey;

    private GUIBannerControl guiBannerControl;

    #region Accessors

    private string SortByScore
    {
        get
        {
            return HTTPRequestManager.BY_SCORE_SORT_KEY;
        }
    }

    private string SortByLevel
    {
        get
        {
            return HTTPRequestManager.BY_LEVEL_SORT_KEY;
        }
    }

    private GUIBannerControl GUIBannerControl
    {
        get
        {
            if (guiBannerControl == null)
            {
                guiBannerControl = this.GetComponent<GUIBannerControl>();
            }

            return guiBannerControl;
        }
    }

    #endregion

    #region Cache methods

    private void OnEnable()
    {
        // Heights are read inside the delayed call after ForceResize, so they reflect the resized
        // layout rather than the sizes at enable time. The list is then built sorted by score.
        SingletonMonoBehaviour<Scheduler>.Instance.CallMethodWithDelay(this, () => 
        {
            GUIBannerControl.ForceResize();

            cellHeight = parentScrollCell.RecievedRect.height;
            scrollCellHeight = scrollCell.RecievedRect.height;

            cellHeight /= GameManager.RetinaMultiplier;
            scrollCellHeight /= GameManager.RetinaMultiplier;

            Initialize(SortByScore);
        }, 0);

        backButton.OnClick += BackButton_OnClick;
        GUIManager.OnAndroidBackPressedAtScreen += BackButton_OnClick;

        scrollUIItem.OnDown += ScrollUiItem_OnDown;

        sortLevelButton.OnClick += SortLevelButton_OnClick;
        sortScoreButton.OnClick += SortScoreButton_OnClick;

        Analytics.CustomEvent(AnalyticsKeys.LEADERBOARD_OPENED);
        // Stores whether the screen was opened after at least three battles; opening it after two
        // battles writes false.
        SingletonMonoBehaviour<ProgressManager>.Instance.WasLeaderboardScreenOpened = (SingletonMonoBehaviour<ProgressManager>.Instance.BattleCount >= 3);
        SingletonMonoBehaviour<ProgressManager>.Instance.ShouldViewAlert = false;

        leaderScrollView.OnContentPositionChange += OnContentPositionChange;
    }

    private void OnDisable()
    {
        backButton.OnClick -= BackButton_OnClick;
        GUIManager.OnAndroidBackPressedAtScreen -= BackButton_OnClick;

        scrollUIItem.OnDown -= ScrollUiItem_OnDown;

        sortLevelButton.OnClick -= SortLevelButton_OnClick;
        sortScoreButton.OnClick -= SortScoreButton_OnClick;

        leaderScrollView.OnContentPositionChange -= OnContentPositionChange;

        StopAllCoroutines();
    }

    #endregion

    #region Inner methods

    private void InitializeScroll(LeaderboardInfo[] inLeaderboardInfos)
    {
        // At most 50 rows are shown, even when the server list is longer.
        int count = Mathf.Min(inLeaderboardInfos.Length, 50);

        int localIndex = -1;

        for (int i = 0; i < count; i++)
        {
            LeaderboardSlot slot = null;

            // Grows the pool by one slot when index i has no slot yet; otherwise the existing slot
            // is reused.
            if (leaderboardSlots.Count - 1 < i)
            {
                slot = Instantiate(leaderboardSlotPrefab);

                leaderboardSlots.Add(slot);
            }
            else
            {
                slot = leaderboardSlots[i];
            }

            // A row is flagged as the player's when its userId equals the local UserId; ranks are
            // one-based.
            slot.Init(i + 1, inLeaderboardInfos[i], SingletonMonoBehaviour<HTTPRequestManager>.Instance.UserId == inLeaderboardInfos[i].userId, parentScrollCell);
            
            if (SingletonMonoBehaviour<HTTPRequestManager>.Instance.UserId == inLeaderboardInfos[i].userId)
            {
                localIndex = i;
            }

            slot.transform.parent = leaderScrollView.contentContainer;
            // GuiScale cancels out, so a row sits cellHeight × RetinaMultiplier × i below the top.
            // With cellHeight 100 and a multiplier of 2, row 3 lands at y -600.
            slot.transform.localPosition = Vector3.zero + Vector3.down * (cellHeight / GUIManager.GuiScale) * i * GUIManager.GuiScale * GameManager.RetinaMultiplier;
            slot.transform.localScale = Vector3.one;
            slot.gameObject.SetActive(true);
        }

        // Pool slots past count are hidden, so a shorter list leaves no older rows visible.
        for (int i = count; i < leaderboardSlots.Count; i++)
        {
            leaderboardSlots[i].gameObject.SetActive(false);
        }

        // When the player appears in the list, the row just above gets UserNear(false) and the row
        // just below gets UserNear(true).
        if (localIndex != -1)
        {
            if (localIndex > 0)
            {
                leaderboardSlots[localIndex - 1].UserNear(false);
            }

            if (localIndex < leaderboardSlots.Count - 1)
            {
                leaderboardSlots[localIndex + 1].UserNear(true);
            }
        }

        float multiplier = GameManager.RetinaMultiplier;

        float intervals = SCROLL_VIEW_CELLS_INTERVAL * multiplier;

        // Content length is the total row height minus the viewport height, floored at 4. For
        // example, 50 rows of 100 at multiplier 2 with a 600 viewport give 10000 - 1200 = 8800,
        // before the iPad extra height is added.
        leaderScrollView.contentLength = Mathf.Max(count * ((cellHeight * multiplier) + intervals) - scrollCellHeight * multiplier, 4);
        leaderScrollView.contentLength += GUIManager.GetScrollLenghtIpadAddedHeight();

        // The parent layouter, if present, recomputes the layout after the rows and content length
        // have changed.
        GUILayouter layouter = scrollCell.CachedTransform.parent.GetComponent<GUILayouter>();

        if (layouter != null)
        {
            layouter.UpdateLayout();
        }
    }

    private void InitializeOurInfo(LeaderboardInfo leaderboardInfo)
    {
        if (ourLeaderboardSlot == null)
        {
            ourLeaderboardSlot = Instantiate(leaderboardSlotPrefab);
        }

        // playerPlace is shifted by one for display, so place 0 shows rank 1.
        ourLeaderboardSlot.Init(leaderboardInfo.playerPlace + 1, leaderboardInfo, true, parentOurCell, false);

        ourLeaderboardSlot.transform.parent = ourLeaderCell.transform;
        ourLeaderboardSlot.transform.position = ourLeaderCell.transform.position;
        // The slot ends at local position (0, 0, -60) in the cell's space, with unit scale.
        ourLeaderboardSlot.transform.localPosition = Vector3.back * 60;
        ourLeaderboardSlot.transform.localScale = Vector3.one;

        ourLeaderboardSlot.EnableLines(false);


        GUILayouter layouter = parentOurCell.CachedTransform.parent.GetComponent<GUILayouter>();

        if (layouter != null)
        {
            layouter.UpdateLayout();
        }
    }

    private void Initialize(string sortKey)
    {
        // Both the player entry and the global list must exist for the key. Otherwise nothing
        // changes, including currentSortKey and the button colours.
        if (SingletonMonoBehaviour<HTTPRequestManager>.Instance.PlayerLeaderboardInfos != null 
           && SingletonMonoBehaviour<HTTPRequestManager>.Instance.PlayerLeaderboardInfos.ContainsKey(sortKey) 
           && SingletonMonoBehaviour<HTTPRequestManager>.Instance.GlobalLeaderboardInfos != null 
           && SingletonMonoBehaviour<HTTPRequestManager>.Instance.GlobalLeaderboardInfos.ContainsKey(sortKey))
        {
            InitializeOurInfo(SingletonMonoBehaviour<HTTPRequestManager>.Instance.PlayerLeaderboardInfos[sortKey]);

            InitializeScroll(SingletonMonoBehaviour<HTTPRequestManager>.Instance.GlobalLeaderboardInfos[sortKey]);

            currentSortKey = sortKey;

            // The button matching sortKey gets the chosen colour and the other gets the unchosen
            // one.
            sortLevelSprite.color = sortKey == SortByLevel ? chooseSortColor : unChooseSortColor;
            sortScoreSprite.color = sortKey == SortByScore ? chooseSortColor : unChooseSortColor;
        }
    }

    #endregion

    #region Events

    private void OnContentPositionChange()
    {

    }

    #endregion

    #region Game methods 

    private void BackButton_OnClick()
    {
        // The back button and Android back both return to the menu state.
        SingletonMonoBehaviour<GameManager>.Instance.CurrentGameState = GameState.Menu;
    }

    private void ScrollUiItem_OnDown()
    {

    }

    private void SortLevelButton_OnClick()
    {
        // Ignores a press on the sort that is already active. Initialize sets currentSortKey only
        // when it finds the data, so a press without data can be repeated.
        if (currentSortKey == null || !currentSortKey.Equals(SortByLevel))
        {
            Initialize(SortByLevel);
        }
    }

    private void SortScoreButton_OnClick()
    {
        // Same rule as the level button, applied to the score sort.
        if (currentSortKey == null || !currentSortKey.Equals(SortByScore))
        {
            Initialize(SortByScore);
        }
    }

    #endregion
}
