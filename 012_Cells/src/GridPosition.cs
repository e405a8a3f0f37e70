/// <summary>
/// Holds a row and column pair; CopyFrom overwrites both from another position.
/// </summary>
internal sealed class GridPosition
{
    internal int row;
    internal int column;

    internal void CopyFrom(GridPosition other)
    {
        row = other.row;
        column = other.column;
    }
}
