/// <summary>
/// What a layout cell hands to its handlers.
/// </summary>
public class LayoutCellInfo
{
}
