using UnityEngine;

/// <summary>
/// Moves the local position between beginPosition and endPosition.
/// </summary>
public class TweenPosition : Tweener
{
	public Vector3 beginPosition;

	public Vector3 endPosition;

	protected override void Sample(float value)
	{
		CachedTransform.localPosition = beginPosition + (endPosition - beginPosition) * value;
	}
}
