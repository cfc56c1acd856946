using System;
using UnityEngine;

/// <summary>
/// Mission details opened from a missions slot; its play button starts the mission with the slot's
/// gun.
/// </summary>
public class MissionPopup : GUIPopup
{
    public static event Action OnPlayGameClick;

    [SerializeField] [Header("Mission Popup")]
    private tk2dTextMesh missionLabel;
    [SerializeField] private tk2dTextMesh indexLabel;
    [SerializeField] private tk2dUIItem playButton;

    private MissionLevelSettings missionSettings;
    private MissionType missionType;
    private GunType gunType;

    /// <summary>
    /// Height of the calling gun row in the missions list, restored when the list opens again.
    /// </summary>
    public float CalledGunHeight { get; set; }

    protected override void OnEnable()
    {
        base.OnEnable();

        playButton.OnClick += PlayButton_OnClick;
    }

    protected override void OnDisable()
    {
        base.OnDisable();

        playButton.OnClick -= PlayButton_OnClick;
    }

    public void InitPopup(string missionText, string indexText, MissionLevelSettings settings, MissionType type, GunType inGunType)
    {
        missionLabel.text = missionText;
        indexLabel.text = indexText;
        missionSettings = settings;
        missionType = type;
        gunType = inGunType;
    }

    private void PlayButton_OnClick()
    {
        MissionManager missionManager = SingletonMonoBehaviour<MissionManager>.Instance;
        ProgressManager progressManager = SingletonMonoBehaviour<ProgressManager>.Instance;

        missionManager.SavedScrollHeight = CalledGunHeight;
        // The stars held before this run let the missions list play the gain when it opens again.
        missionManager.SaveOldMissionStar(missionManager.LoadMissionStar(missionType, gunType, missionSettings.Level), missionType, gunType, missionSettings.Level);

        progressManager.LastChoosenGunType = gunType;
        // A fresh gun at the start spot, since the last one may still hang where the previous run
        // ended; hidden like the gun it replaces, so it wakes up with the Game state.
        Level level = SingletonMonoBehaviour<LevelManager>.Instance.CurrentLevel;
        level.ChangeWeapon(gunType);
        level.CurrentWeapon.gameObject.SetActive(false);

        Hide();

        SingletonMonoBehaviour<LevelManager>.Instance.CurrentGameMode = GameMode.MissionGame;
        missionManager.StartMission(missionType, gunType, missionSettings.Level);
        SingletonMonoBehaviour<GameManager>.Instance.CurrentGameState = GameState.Game;

        if (OnPlayGameClick != null)
        {
            OnPlayGameClick();
        }
    }
}
