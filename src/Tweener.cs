using UnityEngine;

/// <summary>
/// Base of the tweens: moves a factor between 0 (begin state) and 1 (end state) over duration
/// while enabled, and applies the eased value through Sample. A Once tween disables itself when it
/// arrives and calls the finished delegate.
/// </summary>
public abstract class Tweener : MonoBehaviour, ITweener
{
	public float duration = 1f;

	public Style style;

	public Method method;

	public bool useCurve;

	public AnimationCurve animationCurve;

	public bool ignoreTimeScale;

	private float factor;

	private bool isForward = true;

	private float delayLeft;

	private TweenCallback onFinished;

	private bool isPlayRequested;

	private Transform cachedTransform;

	public Transform CachedTransform
	{
		get
		{
			if (cachedTransform == null)
			{
				cachedTransform = transform;
			}
			return cachedTransform;
		}
	}

	#region MonoBehaviour

	protected virtual void OnEnable()
	{
		// Enabling a tween that has nothing left to play in its direction replays it from the
		// begin state; a play asked for by SetBeginState or SetEndState keeps its direction.
		if (!isPlayRequested && style == Style.Once && IsArrived)
		{
			factor = 0f;
			isForward = true;
			Sample(Evaluate(factor));
		}
	}

	private void Update()
	{
		float delta = ignoreTimeScale ? Time.unscaledDeltaTime : Time.deltaTime;
		if (delayLeft > 0f)
		{
			delayLeft -= delta;
			return;
		}

		float step = duration > 0f ? delta / duration : 1f;
		factor += isForward ? step : -step;

		switch (style)
		{
			case Style.Loop:
				factor -= Mathf.Floor(factor);
				break;
			case Style.PingPong:
				if (factor > 1f)
				{
					factor = 2f - factor;
					isForward = false;
				}
				else if (factor < 0f)
				{
					factor = -factor;
					isForward = true;
				}
				break;
			default:
				factor = Mathf.Clamp01(factor);
				break;
		}

		Sample(Evaluate(factor));

		if (style == Style.Once && IsArrived)
		{
			enabled = false;
			if (onFinished != null)
			{
				onFinished(this);
			}
		}
	}

	#endregion

	#region ITweener

	public void SetBeginState(float delay = 0f, TweenCallback onFinished = null)
	{
		Play(false, delay, onFinished);
	}

	public void SetEndState(float delay = 0f, TweenCallback onFinished = null)
	{
		Play(true, delay, onFinished);
	}

	public void SetBeginStateImmediately()
	{
		SetStateImmediately(0f);
	}

	public void SetEndStateImmediately()
	{
		SetStateImmediately(1f);
	}

	public void ResetTween()
	{
		factor = 0f;
		isForward = true;
		delayLeft = 0f;
		Sample(Evaluate(factor));
	}

	public void SetOnFinishedDelegate(TweenCallback onFinished)
	{
		this.onFinished = onFinished;
	}

	#endregion

	protected abstract void Sample(float value);

	private bool IsArrived
	{
		get
		{
			return isForward ? factor >= 1f : factor <= 0f;
		}
	}

	private void Play(bool forward, float delay, TweenCallback finished)
	{
		if (finished != null)
		{
			onFinished = finished;
		}
		isForward = forward;
		delayLeft = delay;
		isPlayRequested = true;
		enabled = true;
		isPlayRequested = false;
	}

	private void SetStateImmediately(float value)
	{
		enabled = false;
		factor = value;
		// Enabling afterwards plays toward the opposite state.
		isForward = value < 1f;
		delayLeft = 0f;
		Sample(Evaluate(factor));
	}

	private float Evaluate(float value)
	{
		if (useCurve)
		{
			return animationCurve.Evaluate(value);
		}
		switch (method)
		{
			case Method.EaseIn:
				return value * value;
			case Method.EaseOut:
				return value * (2f - value);
			case Method.EaseInOut:
				return value * value * (3f - 2f * value);
			default:
				return value;
		}
	}
}
