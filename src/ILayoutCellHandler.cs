/*
 * Callback for components that reposition themselves from a LayoutCellInfo.
 */
using UnityEngine;

public interface ILayoutCellHandler
{
    void RepositionForCell(LayoutCellInfo info);
}
