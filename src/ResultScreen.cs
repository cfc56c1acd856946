/*
 * Fills the end-of-round screen on each activation: the current level's score, a heading that says
 * whether it was a new best, the best score, and a mission progress row shown only while the
 * current mission is unfinished. Show and Hide play the mission colour tweens forward and back.
 * Tapping the background or pressing Android back returns to the menu.
 */
using System.Text;
using UnityEngine;

public class ResultScreen : GUIScreen {
    private const string BEST_SCORE_KEY = "ui.screen.result.newbestscore";
    private const string SCORE_KEY = "ui.screen.result.newscore";

    [Header("ResultScreen")]
    [SerializeField]
    tk2dUIItem backgroundButton;

    [SerializeField]
    tk2dTextMesh[] currentScoreTextLabels;

    [SerializeField]
    tk2dTextMesh[] bestScoreTextLabels;

    [SerializeField]
    tk2dTextMesh scoreTypeLabel;

    [Header("Missions")]
    [SerializeField]
    GUILayoutCell missionProgressCell;

    [SerializeField]
    GameObject missionLayout;

    [SerializeField]
    GUILayouter rootLayout;

    [SerializeField]
    TweenColor[] missionTweens;

    [SerializeField]
    private float missionProgressCellSize = 100;

    private GUIMissionProgressBar missionProgressBar;

    private GUIMissionProgressBar MissionProgressBar {
        get {
            if (missionProgressBar == null) {
                missionProgressBar = GetComponent<GUIMissionProgressBar>();
            }
            return missionProgressBar;
        }
    }

    private void OnEnable() {
        backgroundButton.OnUp += BackgroundButton_OnUp;
        GUIManager.OnAndroidBackPressedAtScreen += BackgroundButton_OnUp;

        // Without a current level, the score labels and heading keep whatever text they had
        // before.
        if (SingletonMonoBehaviour<LevelManager>.Instance.CurrentLevel != null) {
            var currentScore = SingletonMonoBehaviour<LevelManager>.Instance.CurrentLevel.Score;
            foreach (tk2dTextMesh item in currentScoreTextLabels) {
                item.text = currentScore.ToString();
            }

            scoreTypeLabel.text = SingletonMonoBehaviour<LocalisationManager>.Instance.GetTextByKey(SingletonMonoBehaviour<LevelManager>.Instance.CurrentLevel.IsNewBestScoreInCurrentRound ? BEST_SCORE_KEY : SCORE_KEY);
        }

        foreach (tk2dTextMesh item in bestScoreTextLabels) {
            StringBuilder builder = new StringBuilder();
            builder.Append(SingletonMonoBehaviour<LocalisationManager>.Instance.GetTextByKey(LocalizationKeys.BEST_SCORE));
            builder.Append(SingletonMonoBehaviour<ProgressManager>.Instance.BestScore);
            item.text = builder.ToString();
        }

        // Starts true so that, with no current mission, the progress row stays collapsed.
        bool isMissionCompleted = true;

        if (SingletonMonoBehaviour<MissionManager>.Instance.CurrentMission != null) {
            isMissionCompleted = SingletonMonoBehaviour<MissionManager>.Instance.CurrentMission.IsMissionCompleted;
        }

        // A completed mission sets the cell to 0 and collapses its space; the layout update that
        // follows applies the new size.
        missionProgressCell.FixedSizeValue = isMissionCompleted ? 0 : missionProgressCellSize;
        missionLayout.SetActive(!isMissionCompleted);

        rootLayout.UpdateLayout();

        if (!isMissionCompleted) {
            MissionProgressBar.SetProgress(SingletonMonoBehaviour<MissionManager>.Instance.CurrentMission);
        }
    }

    private void OnDisable() {
        backgroundButton.OnUp -= BackgroundButton_OnUp;
        GUIManager.OnAndroidBackPressedAtScreen -= BackgroundButton_OnUp;
    }

    /// <summary>
    /// Only tweens on active objects run; each is snapped to its start state and then played toward
    /// its end state.
    /// </summary>
    public override void Show() {
        base.Show();
        foreach (TweenColor item in missionTweens) {
            if (item.gameObject.activeSelf) {
                item.SetBeginStateImmediately();
                item.SetEndState(0f);
            }
        }
    }

    /// <summary>
    /// The reverse of Show: each active tween is snapped to its end state and played back toward
    /// its start state.
    /// </summary>
    public override void Hide() {
        base.Hide();
        foreach (TweenColor item in missionTweens) {
            if (item.gameObject.activeSelf) {
                item.SetEndStateImmediately();
                item.SetBeginState();
            }
        }
    }

    private void BackgroundButton_OnUp() {
        SingletonMonoBehaviour<GameManager>.Instance.CurrentGameState = GameState.Menu;
    }
}
