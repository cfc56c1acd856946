using UnityEngine;

/// <summary>
/// What a layout cell hands to its handlers: the cell and the rect it received, centred on the
/// cell.
/// </summary>
public class LayoutCellInfo
{
	public GUILayoutCell cell;

	public Rect rect;

	public LayoutCellInfo(GUILayoutCell cell, Rect rect)
	{
		this.cell = cell;
		this.rect = rect;
	}
}
