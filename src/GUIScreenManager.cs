using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Knows every screen under it by its ScreenType and keeps one of them open: opening a screen
/// first hides the active one.
/// </summary>
public class GUIScreenManager : SingletonMonoBehaviour<GUIScreenManager>
{
	private readonly Dictionary<ScreenType, GUIScreen> screens = new Dictionary<ScreenType, GUIScreen>();

	private GUIScreen activeScreen;

	private GUIScreen gameScreenBeneath;

	public GUIScreen ActiveScreen
	{
		get
		{
			return activeScreen;
		}
	}

	protected override void Awake()
	{
		base.Awake();
		foreach (GUIScreen screen in GetComponentsInChildren<GUIScreen>(true))
		{
			screens[screen.Type] = screen;
		}
	}

	/// <summary>
	/// Every open builds the screen anew from its prefab, so screens set themselves up in Awake and
	/// Start; the screen left is destroyed once it has hidden.
	/// </summary>
	public GUIScreen ShowScreen(ScreenType type)
	{
		if (activeScreen != null && activeScreen.Type == type)
		{
			return activeScreen;
		}

		// A result opens over the game screen, which stays beneath it, covered (scaled to zero), and
		// hears the state changes; a retry goes back to that same game screen.
		if (activeScreen != null && activeScreen.Type == ScreenType.Game && (type == ScreenType.Result || type == ScreenType.ResultMission))
		{
			gameScreenBeneath = activeScreen;
			gameScreenBeneath.transform.localScale = Vector3.zero;
			activeScreen = Instantiate(screens[type], transform);
			activeScreen.Show();
			return activeScreen;
		}
		if (gameScreenBeneath != null && type != ScreenType.Game)
		{
			Destroy(gameScreenBeneath.gameObject);
		}

		GUIScreen previousScreen = activeScreen;
		GUIScreen nextScreen = type == ScreenType.Game && gameScreenBeneath != null ? gameScreenBeneath : Instantiate(screens[type], transform);
		nextScreen.transform.localScale = Vector3.one;
		gameScreenBeneath = null;
		activeScreen = nextScreen;
		if (previousScreen != null && previousScreen.gameObject.activeSelf)
		{
			GUIManager.InputDisable(this);
			previousScreen.Hide(delegate
			{
				GUIManager.InputEnable(this);
				Destroy(previousScreen.gameObject);
				if (activeScreen == nextScreen)
				{
					nextScreen.Show();
				}
			});
		}
		else
		{
			if (previousScreen != null)
			{
				Destroy(previousScreen.gameObject);
			}
			nextScreen.Show();
		}
		return nextScreen;
	}
}
