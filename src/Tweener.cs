using UnityEngine;

/// <summary>
/// Base of the tweens: moves a factor between 0 (begin state) and 1 (end state) over duration
/// while enabled and passes it to Sample, shaped by the curve when useCurve is on. A tween
/// disables itself when it arrives and calls the finished delegate.
/// </summary>
public abstract class Tweener : MonoBehaviour, ITweener
{
	public float duration = 1f;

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
		if (!isPlayRequested && IsArrived)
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
		factor = Mathf.Clamp01(factor + (isForward ? step : -step));
		Sample(Evaluate(factor));

		if (IsArrived)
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
		return useCurve ? animationCurve.Evaluate(value) : value;
	}
}
