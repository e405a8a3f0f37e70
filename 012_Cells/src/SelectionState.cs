/// <summary>
/// Field-only record of two bools, both false until set.
/// </summary>
internal sealed class SelectionState
{
    internal bool IsSelected;

    internal bool IsHighlighted;
}
