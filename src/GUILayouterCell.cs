/*
 * Enums for a GUI layouter: cell sizing modes, horizontal or vertical direction, and which screen
 * orientations apply.
 */
using UnityEngine;

public enum GUILayoutCellType
{
    FixedSize,
    Flexible,
    RelativeFixedSize
}

public enum GUILayouterType
{
    Horizontal,
    Vertical
}

public enum GUILayouterRotationType
{
    Both,
    Portrait,
    Landscape
}
