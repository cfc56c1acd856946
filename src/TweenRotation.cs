using UnityEngine;

/// <summary>
/// Turns the local rotation between two sets of Euler angles.
/// </summary>
public class TweenRotation : Tweener
{
	public Vector3 BeginRotation
	{
		get
		{
			return beginRotation;
		}
		set
		{
			beginRotation = value;
		}
	}

	public Vector3 EndRotation
	{
		get
		{
			return endRotation;
		}
		set
		{
			endRotation = value;
		}
	}

	[SerializeField]
	private Vector3 beginRotation;

	[SerializeField]
	private Vector3 endRotation;

	protected override void Sample(float value)
	{
		CachedTransform.localRotation = Quaternion.Euler(beginRotation + (endRotation - beginRotation) * value);
	}
}
