using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// Base of every GUI element that shows and hides with an animation: the object is activated when
/// shown and deactivated once hidden. Its tweens play toward their end state on show and back to
/// their begin state on hide; a screen also gets its open and close animation calls.
/// </summary>
public class GUIControl : MonoBehaviour
{
	[SerializeField]
	private float animationTime = 0.3f;

	[SerializeField]
	private Tweener[] tweens = new Tweener[0];

	private Coroutine animationCoroutine;

	private Action pendingFinish;

	#region Show

	public virtual void Show()
	{
		Show(null, false, 0f, true);
	}

	public void Show(Action<GUIControl> onFinished)
	{
		Show(onFinished, false, 0f, true);
	}

	public void ShowImmediately()
	{
		Show(null, true, 0f, true);
	}

	/// <summary>
	/// callInvokes raises the open animation calls of a screen.
	/// </summary>
	public virtual void Show(Action<GUIControl> onFinished, bool immediately, float delay, bool callInvokes)
	{
		CompleteAnimation();
		gameObject.SetActive(true);
		GUIScreen screen = callInvokes ? this as GUIScreen : null;
		if (screen != null)
		{
			screen.OpenAnimationStart();
		}
		Action finish = delegate
		{
			if (screen != null)
			{
				screen.OpenAnimationEnd();
			}
			if (onFinished != null)
			{
				onFinished(this);
			}
		};
		Animate(true, finish, immediately, delay);
	}

	#endregion

	#region Hide

	public virtual void Hide()
	{
		Hide(null, false, 0f, true);
	}

	public void Hide(Action<GUIControl> onFinished)
	{
		Hide(onFinished, false, 0f, true);
	}

	public void HideImmediately()
	{
		Hide(null, true, 0f, true);
	}

	/// <summary>
	/// callInvokes raises the close animation calls of a screen. The object is already inactive
	/// when onFinished runs.
	/// </summary>
	public virtual void Hide(Action<GUIControl> onFinished, bool immediately, float delay, bool callInvokes)
	{
		CompleteAnimation();
		GUIScreen screen = callInvokes ? this as GUIScreen : null;
		if (screen != null)
		{
			screen.CloseAnimationStart();
		}
		Action finish = delegate
		{
			if (screen != null)
			{
				screen.CloseAnimationEnd();
			}
			gameObject.SetActive(false);
			if (onFinished != null)
			{
				onFinished(this);
			}
		};
		Animate(false, finish, immediately, delay);
	}

	#endregion

	#region Animation

	private void Animate(bool isShow, Action finish, bool immediately, float delay)
	{
		// An inactive parent stops coroutines, so the change is applied at once.
		if (immediately || !gameObject.activeInHierarchy)
		{
			foreach (Tweener tween in tweens)
			{
				if (isShow)
				{
					tween.SetEndStateImmediately();
				}
				else
				{
					tween.SetBeginStateImmediately();
				}
			}
			finish();
			return;
		}

		foreach (Tweener tween in tweens)
		{
			if (isShow)
			{
				tween.SetBeginStateImmediately();
				tween.SetEndState(delay);
			}
			else
			{
				tween.SetBeginState(delay);
			}
		}
		pendingFinish = finish;
		animationCoroutine = StartCoroutine(WaitAnimation(delay + animationTime));
	}

	/// <summary>
	/// A new show or hide first completes the one still running, so its callback is never lost.
	/// </summary>
	private void CompleteAnimation()
	{
		if (pendingFinish != null)
		{
			if (animationCoroutine != null)
			{
				StopCoroutine(animationCoroutine);
			}
			FinishAnimation();
		}
	}

	private void FinishAnimation()
	{
		Action finish = pendingFinish;
		pendingFinish = null;
		animationCoroutine = null;
		finish();
	}

	private IEnumerator WaitAnimation(float time)
	{
		// Real time, so the interface keeps its pace during slow motion.
		while (time > 0f)
		{
			time -= Time.unscaledDeltaTime;
			yield return null;
		}
		FinishAnimation();
	}

	#endregion
}
