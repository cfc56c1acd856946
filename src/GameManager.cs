using System;
using UnityEngine;

/// <summary>
/// Starts the game and keeps its state: every change of CurrentGameState is announced and opens
/// the screen of the new state.
/// </summary>
public class GameManager : SingletonMonoBehaviour<GameManager>
{
	public static event Action<GameState, GameState> OnGameStateChanged;
	public static event Action OnGameLoaded;
	public static event Action OnGameUnload;
	public static event Action<bool> OnGamePause;
	public static event Action<bool> OnGameFocus;

	/// <summary>
	/// Screens narrower than this height to width ratio are iPads (4:3 gives 1.33, phones 1.78).
	/// </summary>
	private const float IPAD_MAX_ASPECT = 1.5f;

	#region Fields

	[SerializeField]
	private GUISplashLoader splashLoader;

	[SerializeField]
	private bool isVisibleOnGUI;

	private GameState currentGameState;

	private GameState previousGameState;

	private CameraController cachedCameraController;

	#endregion

	#region Properties

	public GameState CurrentGameState
	{
		get
		{
			return currentGameState;
		}
		set
		{
			if (currentGameState == value)
			{
				return;
			}
			previousGameState = currentGameState;
			currentGameState = value;
			if (OnGameStateChanged != null)
			{
				OnGameStateChanged(previousGameState, value);
			}
			// A listener may already have moved on to another state, which opened its own screen.
			if (currentGameState == value)
			{
				OpenScreenForState(value);
			}
		}
	}

	public GameState PreviousGameState
	{
		get
		{
			return previousGameState;
		}
	}

	/// <summary>
	/// Debug buttons are drawn only while this is on.
	/// </summary>
	public bool IsVisibleOnGUI
	{
		get
		{
			return isVisibleOnGUI;
		}
	}

	public CameraController CachedCameraController
	{
		get
		{
			if (cachedCameraController == null)
			{
				cachedCameraController = UnityEngine.Object.FindObjectOfType<CameraController>();
			}
			return cachedCameraController;
		}
	}

	/// <summary>
	/// Pixels per interface point: 2 on retina screens, 1 otherwise.
	/// </summary>
	public static float RetinaMultiplier
	{
		get
		{
			return tk2dSystem.IsRetina ? 2f : 1f;
		}
	}

	public static bool IsIpad
	{
		get
		{
			return (float)Screen.height / Screen.width < IPAD_MAX_ASPECT;
		}
	}

	#endregion

	#region MonoBehaviour

	private void Start()
	{
		// The start proposal waits for the splash to fade, when input comes back.
		splashLoader.FadeSplash(ShowStartAppProposal);
		if (OnGameLoaded != null)
		{
			OnGameLoaded();
		}
		CurrentGameState = GameState.Menu;
	}

	private void OnApplicationFocus(bool isFocus)
	{
		if (OnGameFocus != null)
		{
			OnGameFocus(isFocus);
		}
	}

	private void OnApplicationPause(bool isPause)
	{
		if (OnGamePause != null)
		{
			OnGamePause(isPause);
		}
	}

	private void OnApplicationQuit()
	{
		if (OnGameUnload != null)
		{
			OnGameUnload();
		}
	}

	#endregion

	#region Methods

	public static void SetLayerRecursively(GameObject target, int layer)
	{
		target.layer = layer;
		Transform targetTransform = target.transform;
		for (int i = 0; i < targetTransform.childCount; i++)
		{
			SetLayerRecursively(targetTransform.GetChild(i).gameObject, layer);
		}
	}

	/// <summary>
	/// Pause and RetryByAD keep the game screen under the popups that Level shows for them.
	/// </summary>
	private void OpenScreenForState(GameState state)
	{
		ScreenType screenType = ScreenType.None;
		switch (state)
		{
			case GameState.Menu:
				screenType = ScreenType.Menu;
				break;
			case GameState.Game:
				screenType = ScreenType.Game;
				break;
			case GameState.Result:
				screenType = SingletonMonoBehaviour<LevelManager>.Instance.CurrentGameMode == GameMode.MissionGame ? ScreenType.ResultMission : ScreenType.Result;
				break;
			case GameState.MissionCompleted:
				screenType = ScreenType.ResultMission;
				break;
			case GameState.Daily:
				screenType = ScreenType.DailyGift;
				break;
			case GameState.LeaderBoard:
				screenType = ScreenType.LeaderBoard;
				break;
			case GameState.Achivements:
				screenType = ScreenType.Achivements;
				break;
			case GameState.Bank:
				screenType = ScreenType.Bank;
				break;
			case GameState.Missions:
				screenType = ScreenType.Missions;
				break;
		}
		if (screenType != ScreenType.None)
		{
			SingletonMonoBehaviour<GUIScreenManager>.Instance.ShowScreen(screenType);
		}
	}

	private void ShowStartAppProposal()
	{
		switch (SingletonMonoBehaviour<ProposalManager>.Instance.GenerateOnStartAppProposal())
		{
			case OnStartAppProposalType.FirstLaunchSubscription:
				GUIManager.ShowPopup(PopupType.AutoRenewableSubscription1st);
				break;
			case OnStartAppProposalType.DailyGift:
				CurrentGameState = GameState.Daily;
				break;
			case OnStartAppProposalType.SubscriptionReward:
				GUIManager.ShowPopup(PopupType.DiamondReward);
				break;
			case OnStartAppProposalType.GetReward:
				SingletonMonoBehaviour<ProposalManager>.Instance.ShowRewardPopupByType(X2PopupType.Reward);
				break;
		}
	}

	#endregion
}
