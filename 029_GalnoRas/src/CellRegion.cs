/// <summary>
/// Holds a rectangle of cells as four bounds (start row, start column, end row and end column),
/// which the constructor sets, alongside Index, Count and RowSpan, which start at zero for callers
/// to assign. Every property is a plain field read and write with no checks. Nothing here keeps
/// EndRow at or above StartRow or EndColumn at or above StartColumn. RowSpan is stored on its own
/// and is not computed from the row bounds.
/// </summary>
internal sealed class CellRegion
{
    private int index;
    private int count;
    private int startRow;
    private int rowSpan;
    private int startColumn;
    private int endRow;
    private int endColumn;

    /// <exclude />
    public CellRegion(int startRow, int startColumn, int endRow, int endColumn)
    {
        StartRow = startRow;
        StartColumn = startColumn;
        EndRow = endRow;
        EndColumn = endColumn;
    }

    /// <exclude />
    public int Index
    {
        get
        {
            return index;
        }
        set
        {
            index = value;
        }
    }

    /// <exclude />
    public int Count
    {
        get
        {
            return count;
        }
        set
        {
            count = value;
        }
    }

    /// <exclude />
    public int StartRow
    {
        get
        {
            return startRow;
        }
        set
        {
            startRow = value;
        }
    }

    /// <exclude />
    public int RowSpan
    {
        get
        {
            return rowSpan;
        }
        set
        {
            rowSpan = value;
        }
    }

    /// <exclude />
    public int StartColumn
    {
        get
        {
            return startColumn;
        }
        set
        {
            startColumn = value;
        }
    }

    /// <exclude />
    public int EndRow
    {
        get
        {
            return endRow;
        }
        set
        {
            endRow = value;
        }
    }

    /// <exclude />
    public int EndColumn
    {
        get
        {
            return endColumn;
        }
        set
        {
            endColumn = value;
        }
    }
}
