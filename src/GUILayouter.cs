using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Lays its child cells out one after another, left to right or top to bottom, in a rect centred
/// on itself: the rect of the cell it belongs to, or the whole screen for a root layouter.
/// </summary>
public class GUILayouter : MonoBehaviour
{
	[SerializeField]
	private GUILayouterType type;

	private readonly List<GUILayoutCell> cells = new List<GUILayoutCell>();

	private bool isInitialized;

	private bool hasCellRect;

	private Rect cellRect;

	private void Start()
	{
		// A layouter inside a cell is laid out by that cell.
		if (!hasCellRect)
		{
			UpdateLayout();
		}
	}

	/// <summary>
	/// Collects the child cells, in order; does nothing if they are already collected.
	/// </summary>
	public void Initialize()
	{
		if (isInitialized)
		{
			return;
		}
		for (int i = 0; i < transform.childCount; i++)
		{
			GUILayoutCell cell = transform.GetChild(i).GetComponent<GUILayoutCell>();
			if (cell != null)
			{
				cells.Add(cell);
			}
		}
		isInitialized = true;
	}

	/// <summary>
	/// Forgets the collected cells, so the next Initialize finds added or removed children.
	/// </summary>
	public void ResetLayouter()
	{
		cells.Clear();
		isInitialized = false;
	}

	/// <summary>
	/// Lays the cells out again in the last rect received, or in the screen.
	/// </summary>
	public void UpdateLayout()
	{
		if (hasCellRect)
		{
			Layout(cellRect);
		}
		else
		{
			Rect screen = SingletonMonoBehaviour<GameManager>.Instance.CachedCameraController.Tk2dCamera.ScreenExtents;
			Layout(new Rect(-screen.width / 2f, -screen.height / 2f, screen.width, screen.height));
		}
	}

	public void UpdateLayout(Rect rect)
	{
		hasCellRect = true;
		cellRect = rect;
		Layout(rect);
	}

	private void Layout(Rect rect)
	{
		Initialize();
		bool isHorizontal = type == GUILayouterType.Horizontal;
		float length = isHorizontal ? rect.width : rect.height;

		float fixedLength = 0f;
		float weights = 0f;
		foreach (GUILayoutCell cell in cells)
		{
			// A destroyed cell is skipped until the next ResetLayouter.
			if (cell == null)
			{
				continue;
			}
			if (cell.CellType == GUILayoutCellType.Flexible)
			{
				weights += cell.SizeValue;
			}
			else
			{
				fixedLength += cell.GetFixedLength(length);
			}
		}
		float flexibleLength = Mathf.Max(length - fixedLength, 0f);

		float position = isHorizontal ? rect.xMin : rect.yMax;
		foreach (GUILayoutCell cell in cells)
		{
			if (cell == null)
			{
				continue;
			}
			float size = cell.GetFixedLength(length);
			if (cell.CellType == GUILayoutCellType.Flexible)
			{
				size = weights > 0f ? flexibleLength * cell.SizeValue / weights : 0f;
			}
			if (isHorizontal)
			{
				cell.SetRect(new Rect(position, rect.yMin, size, rect.height));
				position += size;
			}
			else
			{
				cell.SetRect(new Rect(rect.xMin, position - size, rect.width, size));
				position -= size;
			}
		}
	}
}
