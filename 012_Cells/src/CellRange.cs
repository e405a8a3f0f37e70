/// <summary>
/// A cache entry that pairs the cell kept in the inherited afmf with a row and a column, where -1
/// marks an unset coordinate. Clear and Reset return it to that state, and Clone and CopyFrom copy
/// both the base data and the coordinates.
/// </summary>
internal sealed class CellRange : CacheEntry
{
    private int row;
    private int column;

    internal CellRange()
    {
        row = -1;
        column = -1;
    }

    internal CellRange(Cell2 cell, int row, int column)
    {
        afmf = cell;
        this.row = row;
        this.column = column;
    }

    internal override void Assign(Cell2 cell, int row, int column)
    {
        afmf = cell;
        this.row = row;
        this.column = column;
    }

    internal override void Clear()
    {
        afmf = null;
        row = -1;
        column = -1;
    }

    internal override CacheEntry Clone()
    {
        CellRange copy = new CellRange();
        copy.CopyFrom(this);
        return copy;
    }

    internal override void CopyFrom(CacheEntry entry)
    {
        base.CopyFrom(entry);
        // When the entry is not a CellRange, only the base part is copied and row and column keep
        // their values.
        CellRange other = entry as CellRange;
        if (other != null)
        {
            row = other.row;
            column = other.column;
        }
    }

    internal override void Reset()
    {
        base.Reset();
        row = -1;
        column = -1;
    }
}
