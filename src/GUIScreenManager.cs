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

	public GUIScreen ShowScreen(ScreenType type)
	{
		GUIScreen nextScreen = screens[type];
		if (nextScreen == activeScreen && nextScreen.gameObject.activeSelf)
		{
			return nextScreen;
		}

		GUIScreen previousScreen = activeScreen;
		activeScreen = nextScreen;
		// A screen already hidden by its own animation is not hidden again.
		if (previousScreen != null && previousScreen != nextScreen && previousScreen.gameObject.activeSelf)
		{
			// No taps reach either screen until the next one starts to open.
			GUIManager.InputDisable(this);
			previousScreen.Hide(delegate
			{
				GUIManager.InputEnable(this);
				// A later request may have replaced the screen during the hide.
				if (activeScreen == nextScreen)
				{
					nextScreen.Show();
				}
			});
		}
		else
		{
			nextScreen.Show();
		}
		return nextScreen;
	}
}
