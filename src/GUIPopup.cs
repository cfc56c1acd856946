/*
 * Base class for popups that turns tk2d UI input off while a show or hide animation runs and back
 * on in the wrapped completion callback. Hide raises the instance OnHide and the static
 * OnHideEvent at once. After the animation it re-enables GUIManager input, deactivates the object
 * and raises OnHideActivePopup. An assigned close button and the Android back signal both lead to
 * Hide.
 */
using System;
using UnityEngine;

public class GUIPopup : GUIControl
{
	public static event Action<GUIPopup> OnHideEvent;
	public static event Action<GUIPopup> OnShow;
	public static event Action<GUIPopup> OnHideActivePopup;
	
	public Action<GUIPopup> OnHide;

	public PopupType TypePopup
	{
		get
		{
			return this.typePopup;
		}
	}

	protected virtual void OnEnable()
	{
		if (this.closeButton != null)
		{
			// The back-press subscription is tied to the close button too, so a popup without one
			// does not react to the back signal.
			this.closeButton.OnClick += this.CloseButton_OnClick;
			GUIManager.OnAndroidBackPressedAtPopup += this.GUIManager_OnAndroidBackPressedAtPopup;
		}
	}

	protected virtual void OnDisable()
	{
		if (this.closeButton != null)
		{
			this.closeButton.OnClick -= this.CloseButton_OnClick;
			GUIManager.OnAndroidBackPressedAtPopup -= this.GUIManager_OnAndroidBackPressedAtPopup;
		}
	}

	protected virtual void CloseButton_OnClick()
	{
		this.Hide();
	}

	protected virtual void GUIManager_OnAndroidBackPressedAtPopup()
	{
		this.CloseButton_OnClick();
	}

	public override void Show(Action<GUIControl> onFinished, bool immediately, float delay, bool callInvokes)
	{
		tk2dUIManager.Instance.InputEnabled = false;
		if (this.touchBlocker != null)
		{
			this.touchBlocker.enabled = true;
		}
		if (GUIPopup.OnShow != null)
		{
			GUIPopup.OnShow(this);
		}
		Action<GUIControl> onShown = delegate(GUIControl control)
		{
			if (onFinished != null)
			{
				onFinished(control);
			}
			tk2dUIManager.Instance.InputEnabled = true;
		};
		base.Show(onShown, immediately, delay, callInvokes);
	}

	public override void Hide(Action<GUIControl> onFinished, bool immediately, float delay, bool callInvokes)
	{
		tk2dUIManager.Instance.InputEnabled = false;
		// GUIManager.InputDisable here is paired with InputEnable(this) in the completion callback
		// below.
		GUIManager.InputDisable(this);
		if (this.touchBlocker != null)
		{
			this.touchBlocker.enabled = false;
		}
		if (this.OnHide != null)
		{
			this.OnHide(this);
		}
		if (GUIPopup.OnHideEvent != null)
		{
			GUIPopup.OnHideEvent(this);
		}
		Action<GUIControl> onHidden = delegate(GUIControl control)
		{
			if (onFinished != null)
			{
				onFinished(control);
			}
			GUIManager.InputEnable(this);
			// Deactivating first means OnHideActivePopup listeners see the popup already inactive.
			base.gameObject.SetActive(false);
			if (GUIPopup.OnHideActivePopup != null)
			{
				GUIPopup.OnHideActivePopup(this);
			}
			tk2dUIManager.Instance.InputEnabled = true;
		};
		base.Hide(onHidden, immediately, delay, callInvokes);
	}

	[SerializeField]
	private PopupType typePopup;

	[SerializeField]
	private BoxCollider touchBlocker;

	[SerializeField]
	private tk2dUIItem closeButton;
}
