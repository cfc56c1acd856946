using UnityEngine;

/// <summary>
/// Moves the local position between beginPosition and endPosition.
/// </summary>
public class TweenPosition : Tweener
{
	public Vector3 beginPosition;

	public Vector3 endPosition;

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

	private Transform cachedTransform;

	protected override void Sample(float value)
	{
		CachedTransform.localPosition = beginPosition + (endPosition - beginPosition) * value;
	}
}
