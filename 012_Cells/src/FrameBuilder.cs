/// <summary>
/// Keeps a single cached Row and hands it back while requests keep matching it, otherwise building
/// or fetching a replacement. OpenFrame and OpenPositionedFrame both replace the cache on a miss,
/// and GetFrame only reads it. Reset drops the cached row, so the next OpenFrame constructs a new
/// Row.
/// </summary>
internal sealed class FrameBuilder : CellStore2
{
    private Row currentRow;
    private int currentIndex;

    internal FrameBuilder(Worksheet2 worksheet, RowCollection2 rows) : base(worksheet, rows)
    {
        // Stays -1 until OpenFrame or the Depth setter stores an index. Reset does not restore it.
        currentIndex = -1;
    }

    internal override void Apply(IItemStore store)
    {
        if (currentRow != null)
            currentRow.Data.mwt(store);
    }

    public override int Depth
    {
        get
        {
            return currentIndex;
        }
        set
        {
            currentIndex = value;
        }
    }

    public override void Reset()
    {
        currentRow = null;
    }

    public override Row GetFrame(int rowIndex)
    {
        if (currentRow != null && currentRow.Data.Capacity() == rowIndex)
            return currentRow;

        return null;
    }

    public override Row OpenFrame(int rowIndex, bool create)
    {
        currentIndex = rowIndex;

        if (currentRow != null)
        {
            // This match compares Capacity() with pge.bige.mwt(rowIndex), not with rowIndex
            // itself. On a hit, the cached row is resized to rowIndex instead of being rebuilt.
            if (currentRow.Data.Capacity() == pge.bige.mwt(rowIndex))
            {
                currentRow.Data.Resize(rowIndex);
                return currentRow;
            }
        }

        currentRow = new Row(pgd, pge, pge.bige.mwp(rowIndex), create);
        return currentRow;
    }

    public override Row OpenPositionedFrame(int rowIndex, bool first, bool second, bool third)
    {
        if (currentRow != null && currentRow.Data.Capacity() == rowIndex)
        {
            // A cached row that matches but is rejected by pgh gives null and stays cached.
            if (pgh(currentRow, first, second))
                return currentRow;

            return null;
        }

        currentRow = pgi(rowIndex, first, second, third);
        return currentRow;
    }
}
