/*
 * Shows the finished mission's star count and progress bar. The background tap or Android back
 * goes to the missions list, while retry resets the mission, starts a game and raises
 * OnPlayGameClick.
 */
using UnityEngine;

public class ResultScreenMission : GUIScreen {
    [Header("ResultScreen")]
    [SerializeField]
    tk2dUIItem backgroundButton;

    [SerializeField]
    tk2dUIItem retryButton;

    [Header("Stars")]
    [SerializeField]
    tk2dSprite[] starsSprites;

    [SerializeField]
    Color completedColor;

    [SerializeField]
    Color disabledColor;

    public static event System.Action OnPlayGameClick;

    private GUIMissionProgressBar missionBar;

    private GUIMissionProgressBar MissionBar {
        get {
            if (missionBar == null) {
                missionBar = GetComponent<GUIMissionProgressBar>();
            }
            return missionBar;
        }
    }

    private void OnEnable() {
        backgroundButton.OnUp += BackgroundButton_OnUp;
        GUIManager.OnAndroidBackPressedAtScreen += BackgroundButton_OnUp;
        retryButton.OnClick += RetryButton_OnClick;
    }

    private void OnDisable() {
        backgroundButton.OnUp -= BackgroundButton_OnUp;
        GUIManager.OnAndroidBackPressedAtScreen -= BackgroundButton_OnUp;
        retryButton.OnClick -= RetryButton_OnClick;
    }

    private void Start() {
        for (int i = 0; i < starsSprites.Length; i++) {
            // Star i is lit when i+1 is at most the star count: with 2 stars and 3 sprites, the
            // first two get completedColor and the third gets disabledColor. This runs in Start,
            // so only on the first activation.
            starsSprites[i].color = i + 1 <= SingletonMonoBehaviour<MissionManager>.Instance.CurrentMission.GetCurrentStarCount() ? completedColor : disabledColor;
        }
        MissionBar.SetProgress(SingletonMonoBehaviour<MissionManager>.Instance.CurrentMission);
    }

    private void BackgroundButton_OnUp() {
        SingletonMonoBehaviour<GameManager>.Instance.CurrentGameState = GameState.Missions;
    }

    /// <summary>
    /// The mission is reset before the state changes to Game, and subscribers to OnPlayGameClick
    /// are notified last, only if any are attached.
    /// </summary>
    private void RetryButton_OnClick() {
        SingletonMonoBehaviour<MissionManager>.Instance.ResetMission();
        SingletonMonoBehaviour<GameManager>.Instance.CurrentGameState = GameState.Game;
        if (OnPlayGameClick != null) {
            OnPlayGameClick();
        }
    }
}
