using System;
using UnityEngine;

/// <summary>
/// Reward for the stars a mission run added: coins per new star, multiplied after a video. Once
/// claimed, the game goes on to the mission result.
/// </summary>
public class MissionRewardPopup : X2Popup
{
    [SerializeField] [Header("Stars")]
    private tk2dSprite[] starsSprites;
    [SerializeField] private Color completedStarColor;
    [SerializeField] private Color disabledStarColor;

    public int StarCount { get; set; }

    public override void InitPopup(X2PopupType type, Action claimCallback = null)
    {
        // Only stars above the stored best of this mission are paid. The coins stay pending until
        // claimed, so a reward left unclaimed is offered again in the menu.
        int newStars = StarCount - SingletonMonoBehaviour<MissionManager>.Instance.CurrentMission.LastStarCount;
        CachedProposalManager.ShouldGetCoinsOnLevelReward += CachedProposalManager.MissionReward * newStars;

        base.InitPopup(type, claimCallback);

        for (int i = 0; i < starsSprites.Length; i++)
        {
            starsSprites[i].color = i < StarCount ? completedStarColor : disabledStarColor;
        }
    }

    protected override void CloseButton_OnClick()
    {
        // Closing, or the back key, claims the plain reward so the round moves on.
        X1Button_OnClick();
    }

    protected override void OnHideAction()
    {
        SingletonMonoBehaviour<GameManager>.Instance.CurrentGameState = StarCount == 3 ? GameState.MissionCompleted : GameState.Result;
    }
}
