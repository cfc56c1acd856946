using System;
using System.Collections.Generic;

/// <summary>
/// Shows the popups under it by their PopupType, either replacing the open ones or stacked over
/// them; the last one shown is the active popup.
/// </summary>
public class GUIPopupManager : SingletonMonoBehaviour<GUIPopupManager>
{
	/// <summary>
	/// Raised with the type of the popup whose hide left no popup open.
	/// </summary>
	public static event Action<PopupType> OnPopupHide;

	/// <summary>
	/// Raised when a popup is shown over the open ones.
	/// </summary>
	public static event Action OnOverlayerShow;

	private readonly Dictionary<PopupType, GUIPopup> popups = new Dictionary<PopupType, GUIPopup>();

	private readonly List<GUIPopup> shownPopups = new List<GUIPopup>();

	public GUIPopup ActivePopup
	{
		get
		{
			return shownPopups.Count > 0 ? shownPopups[shownPopups.Count - 1] : null;
		}
	}

	#region MonoBehaviour

	protected override void Awake()
	{
		base.Awake();
		foreach (GUIPopup popup in GetComponentsInChildren<GUIPopup>(true))
		{
			popups[popup.TypePopup] = popup;
		}
	}

	private void OnEnable()
	{
		GUIPopup.OnHideActivePopup += GUIPopup_OnHideActivePopup;
	}

	private void OnDisable()
	{
		GUIPopup.OnHideActivePopup -= GUIPopup_OnHideActivePopup;
	}

	#endregion

	/// <summary>
	/// Shows the popup and hides every other open one.
	/// </summary>
	public GUIPopup ShowPopup(PopupType type)
	{
		GUIPopup popup = popups[type];
		List<GUIPopup> replacedPopups = new List<GUIPopup>(shownPopups);
		replacedPopups.Remove(popup);
		Open(popup);
		foreach (GUIPopup replacedPopup in replacedPopups)
		{
			replacedPopup.Hide();
		}
		return popup;
	}

	/// <summary>
	/// Shows the popup over the open ones, which stay open below it.
	/// </summary>
	public GUIPopup ShowPopupOver(PopupType type)
	{
		if (OnOverlayerShow != null)
		{
			OnOverlayerShow();
		}
		return Open(popups[type]);
	}

	private GUIPopup Open(GUIPopup popup)
	{
		popup.Show();
		shownPopups.Remove(popup);
		shownPopups.Add(popup);
		return popup;
	}

	private void GUIPopup_OnHideActivePopup(GUIPopup popup)
	{
		if (shownPopups.Remove(popup) && shownPopups.Count == 0 && OnPopupHide != null)
		{
			OnPopupHide(popup.TypePopup);
		}
	}
}
