using UnityEngine;

/// <summary>
/// Second chance after the first fall: a watched video continues the round, closing ends it.
/// </summary>
public class RetryByADPopup : GUIPopup
{
	[SerializeField]
	private tk2dUIItem continueButton;

	protected override void OnEnable()
	{
		base.OnEnable();
		this.continueButton.OnClick += this.ContinueButton_OnClick;
	}

	protected override void OnDisable()
	{
		base.OnDisable();
		this.continueButton.OnClick -= this.ContinueButton_OnClick;
	}

	protected override void CloseButton_OnClick()
	{
		base.CloseButton_OnClick();
		// In a mission the stars of the run are paid first; the reward then moves on to the result.
		if (SingletonMonoBehaviour<LevelManager>.Instance.CurrentGameMode == GameMode.MissionGame)
		{
			SingletonMonoBehaviour<LevelManager>.Instance.CurrentLevel.OpenMissionReward();
		}
		else
		{
			SingletonMonoBehaviour<GameManager>.Instance.CurrentGameState = GameState.Result;
		}
	}

	private void ContinueButton_OnClick()
	{
		SingletonMonoBehaviour<AdvertisingManager>.Instance.ShowVideo(delegate(bool isFinished)
		{
			if (isFinished)
			{
				this.Hide();
				SingletonMonoBehaviour<GameManager>.Instance.CurrentGameState = GameState.Game;
			}
		});
	}
}
