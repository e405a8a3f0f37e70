/// <summary>
/// Holds six arrays describing a table grid: row borders, cell shadings, flags, widths, heights and
/// offsets. Each starts as an empty array, so reading Length works before any setter runs. Getters
/// hand out and setters store the array references themselves, with no copying and no check that
/// lengths agree, so a caller's later change to an array shows up here.
/// </summary>
internal sealed class TableGridData
{
    private FlagSet05[] mRowBorders = new FlagSet05[0];

    private FlagSet06[] mCellShadings = new FlagSet06[0];

    private bool[] mFlags = new bool[0];

    private int[] mWidths = new int[0];

    private int[] mHeights = new int[0];

    private int[] mOffsets = new int[0];

    public TableGridData() {}

    internal FlagSet05[] GetRowBorders()
    {
        return mRowBorders;
    }

    internal void SetRowBorders(FlagSet05[] rowBorders)
    {
        mRowBorders = rowBorders;
    }

    internal FlagSet06[] GetCellShadings()
    {
        return mCellShadings;
    }

    internal void SetCellShadings(FlagSet06[] cellShadings)
    {
        mCellShadings = cellShadings;
    }

    internal bool[] GetFlags()
    {
        return mFlags;
    }

    internal void SetFlags(bool[] flags)
    {
        mFlags = flags;
    }

    internal int[] GetWidths()
    {
        return mWidths;
    }

    internal void SetWidths(int[] widths)
    {
        mWidths = widths;
    }

    internal int[] GetHeights()
    {
        return mHeights;
    }

    internal void SetHeights(int[] heights)
    {
        mHeights = heights;
    }

    internal int[] GetOffsets()
    {
        return mOffsets;
    }

    internal void SetOffsets(int[] offsets)
    {
        mOffsets = offsets;
    }
}
