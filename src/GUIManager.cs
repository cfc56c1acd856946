using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Entry point of the interface: popups, input blocking by owner, the Android back key, the loader
/// and the screen metrics measured against a 640 x 1136 phone.
/// </summary>
public class GUIManager : SingletonMonoBehaviour<GUIManager>
{
	public static event Action OnAndroidBackPressedAtScreen;
	public static event Action OnAndroidBackPressedAtPopup;

	/// <summary>
	/// Width of the interface in points; a retina screen has two pixels per point.
	/// </summary>
	private const float BASE_SCREEN_WIDTH = 320f;

	private const float IPHONE_5S_WIDTH = 640f;

	private const float IPHONE_5S_HEIGHT = 1136f;

	/// <summary>
	/// Extra scroll room in points on an iPad, where the content is shown smaller.
	/// </summary>
	private const float IPAD_SCROLL_ADDED_HEIGHT = 100f;

	[SerializeField]
	private GameObject loader;

	private readonly HashSet<object> inputOwners = new HashSet<object>();

	/// <summary>
	/// The gun a screen scrolls to when it opens next; None when there is none.
	/// </summary>
	public GunType ScrollGunType { get; set; }

	#region Screen metrics

	/// <summary>
	/// Scale of the interface against the base width: 1 on a 640 pixel wide retina phone.
	/// </summary>
	public static float GuiScale
	{
		get
		{
			return Screen.width / (BASE_SCREEN_WIDTH * GameManager.RetinaMultiplier);
		}
	}

	/// <summary>
	/// How much taller (positive) or shorter (negative) the screen is than a 640 x 1136 screen of
	/// the same width; 0 on that phone.
	/// </summary>
	public static float OffsetFromIphone5S
	{
		get
		{
			return Screen.height - Screen.width * (IPHONE_5S_HEIGHT / IPHONE_5S_WIDTH);
		}
	}

	public static float GetScrollLenghtIpadAddedHeight()
	{
		return GameManager.IsIpad ? IPAD_SCROLL_ADDED_HEIGHT * GameManager.RetinaMultiplier : 0f;
	}

	#endregion

	#region Popups

	public static GUIPopup ActivePopup
	{
		get
		{
			return SingletonMonoBehaviour<GUIPopupManager>.Instance.ActivePopup;
		}
	}

	/// <summary>
	/// Shows the popup in place of the open ones.
	/// </summary>
	public static GUIPopup ShowPopup(PopupType type)
	{
		return SingletonMonoBehaviour<GUIPopupManager>.Instance.ShowPopup(type);
	}

	/// <summary>
	/// Shows the popup over the open ones.
	/// </summary>
	public static GUIPopup ShowPopupOver(PopupType type)
	{
		return SingletonMonoBehaviour<GUIPopupManager>.Instance.ShowPopupOver(type);
	}

	public static void ShowLoader(bool isShow)
	{
		Instance.loader.SetActive(isShow);
	}

	#endregion

	#region Input

	/// <summary>
	/// Input stays off while any owner has it disabled. An owner counts once however many times
	/// it disables, and one InputEnable releases it.
	/// </summary>
	public static void InputDisable(object owner)
	{
		if (Instance.inputOwners.Add(owner) && Instance.inputOwners.Count == 1)
		{
			tk2dUIManager.Instance.InputEnabled = false;
		}
	}

	public static void InputEnable(object owner)
	{
		if (Instance.inputOwners.Remove(owner) && Instance.inputOwners.Count == 0)
		{
			tk2dUIManager.Instance.InputEnabled = true;
		}
	}

	#endregion

	#region MonoBehaviour

	private void Update()
	{
		// The back key goes to the open popup if there is one, else to the screen; like a touch, it
		// does nothing while input is blocked.
		if (Input.GetKeyDown(KeyCode.Escape) && tk2dUIManager.Instance.InputEnabled)
		{
			if (ActivePopup != null)
			{
				if (OnAndroidBackPressedAtPopup != null)
				{
					OnAndroidBackPressedAtPopup();
				}
			}
			else if (OnAndroidBackPressedAtScreen != null)
			{
				OnAndroidBackPressedAtScreen();
			}
		}
	}

	#endregion
}
