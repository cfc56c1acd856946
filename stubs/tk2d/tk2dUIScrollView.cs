// Stand-in for 2D Toolkit: a scroll view that moves its content container along one axis.
using System;
using UnityEngine;

public class tk2dUIScrollView : MonoBehaviour
{
	public enum Axes
	{
		XAxis,
		YAxis
	}

	public event Action OnContentPositionChange;

	public Axes scrollAxes = Axes.YAxis;

	public Transform contentContainer;

	public float contentLength;

	private bool isScrolling;

	private float scrollTarget;

	private float scrollSpeed;

	#region Properties
	/// <summary>
	/// The scroll position from 0 (start) to 1 (end of the content).
	/// </summary>
	public float Value
	{
		set
		{
			isScrolling = false;
			SetContentOffset(Mathf.Clamp01(value) * ScrollRange);
		}
	}

	private float ScrollRange
	{
		get { return Mathf.Max(contentLength, 0f); }
	}

	// Horizontal content moves left and vertical content moves up as the scroll advances.
	private float ContentOffset
	{
		get { return scrollAxes == Axes.XAxis ? -contentContainer.localPosition.x : contentContainer.localPosition.y; }
	}
	#endregion

	#region MonoBehaviour
	private void Update()
	{
		if (isScrolling)
		{
			float offset = Mathf.Lerp(ContentOffset, scrollTarget, scrollSpeed * Time.unscaledDeltaTime);
			if (Mathf.Abs(offset - scrollTarget) < 0.01f)
			{
				offset = scrollTarget;
				isScrolling = false;
			}
			SetContentOffset(offset);
		}
	}
	#endregion

	#region Public
	/// <summary>
	/// Glides the content until the item sits at the scroll origin; speed is the share of the
	/// remaining distance covered per second.
	/// </summary>
	public void ScrollTo(Transform item, float speed)
	{
		Vector3 itemPosition = contentContainer.InverseTransformPoint(item.position);
		float offset = scrollAxes == Axes.XAxis ? itemPosition.x : -itemPosition.y;
		scrollTarget = Mathf.Clamp(offset, 0f, ScrollRange);
		scrollSpeed = speed;
		isScrolling = true;
	}

	public void Stop()
	{
		isScrolling = false;
	}
	#endregion

	#region Private
	private void SetContentOffset(float offset)
	{
		Vector3 position = contentContainer.localPosition;
		if (scrollAxes == Axes.XAxis)
		{
			position.x = -offset;
		}
		else
		{
			position.y = offset;
		}
		contentContainer.localPosition = position;
		if (OnContentPositionChange != null)
		{
			OnContentPositionChange();
		}
	}
	#endregion
}
