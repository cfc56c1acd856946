using UnityEngine;

/// <summary>
/// Pause popup: its close button (and the back key) resumes the round, the menu button leaves it.
/// </summary>
public class PausePopup : GUIPopup
{
	[SerializeField]
	private tk2dUIItem menuButton;

	protected override void OnEnable()
	{
		base.OnEnable();
		this.menuButton.OnClick += this.MenuButton_OnClick;
	}

	protected override void OnDisable()
	{
		base.OnDisable();
		this.menuButton.OnClick -= this.MenuButton_OnClick;
	}

	protected override void CloseButton_OnClick()
	{
		base.CloseButton_OnClick();
		SingletonMonoBehaviour<GameManager>.Instance.CurrentGameState = GameState.Game;
	}

	private void MenuButton_OnClick()
	{
		this.Hide();
		SingletonMonoBehaviour<GameManager>.Instance.CurrentGameState = GameState.Menu;
	}
}
