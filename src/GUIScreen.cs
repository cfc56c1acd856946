/*
 * Base class for screens. It raises the static OnShow and OnHide when the open or close animation
 * starts, and sets IsOpen only when that animation ends. IsOpen therefore stays false while
 * opening and true while closing.
 */
using System;
using UnityEngine;

public class GUIScreen : GUIControl
{
	public static event Action<GUIScreen> OnShow;
	public static event Action<GUIScreen> OnHide;

	public ScreenType Type
	{
		get
		{
			return this.type;
		}
	}

	public bool IsOpen
	{
		get
		{
			return this.isOpen;
		}
	}

	public virtual void OpenAnimationStart()
	{
		if (GUIScreen.OnShow != null)
		{
			GUIScreen.OnShow(this);
		}
	}

	public virtual void OpenAnimationEnd()
	{
		this.isOpen = true;
	}

	public virtual void CloseAnimationStart()
	{
		if (GUIScreen.OnHide != null)
		{
			GUIScreen.OnHide(this);
		}
	}

	public virtual void CloseAnimationEnd()
	{
		this.isOpen = false;
	}

	[SerializeField]
	private ScreenType type;

	private bool isOpen;
}
