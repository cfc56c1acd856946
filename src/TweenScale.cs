using UnityEngine;

/// <summary>
/// Scales the local scale between beginScale and endScale.
/// </summary>
public class TweenScale : Tweener
{
	public Vector3 beginScale = Vector3.one;

	public Vector3 endScale = Vector3.one;

	protected override void Sample(float value)
	{
		CachedTransform.localScale = beginScale + (endScale - beginScale) * value;
	}
}
