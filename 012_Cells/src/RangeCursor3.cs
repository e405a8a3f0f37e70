/// <summary>
/// Iterates one column of a row-sorted entry list in CellRangeStyles between the absolute rows
/// startRow and endRow. Each cell is exposed by its row offset from startRow. Entries are found
/// with ncc and read with nce, and an entry whose xcq result is xco is skipped. A range with one
/// entry caches its cell in current and uses a one-shot path in MoveNext. Wider ranges walk entries
/// through position. IsValidIndex, MoveNext and ResolveBounds all move position and current, so
/// mixing them changes what the next MoveNext returns.
/// </summary>
internal sealed class RangeCursor3 : CursorBase
{
    private readonly CellRangeStyles rangeStyles;
    private readonly int startRow;
    private readonly int endRow;
    private readonly short column;
    /// <summary>
    /// Index of the entry last examined; MoveNext advances it before reading.
    /// </summary>
    private int position;
    /// <summary>
    /// Once true, the entry and offset bounds cover only entries holding a cell here.
    /// </summary>
    private bool boundsResolved;
    /// <summary>
    /// Entry indexes bounding the range, or -1 when there are none.
    /// </summary>
    private int firstEntry;
    private int lastEntry;
    /// <summary>
    /// The same bounds as offsets from startRow, or -1.
    /// </summary>
    private int firstOffset;
    private int lastOffset;
    private Cell2 current;
    private int currentOffset = -1;
    public RangeCursor3(EvalContext context, CellRangeStyles styles, int columnIndex, int first, int last)
        : base(context, styles.nbw)
    {
        rangeStyles = styles;
        startRow = first;
        endRow = last;
        column = (short)columnIndex;
        // Negative ncc results are mapped with -r-1 for the start row and -r-2 for the end row. A
        // result of -4 gives 3 and 2, so lastEntry falls below firstEntry and the cursor is empty.
        firstEntry = styles.ncc(first);
        if (firstEntry < 0)
        {
            firstEntry = -firstEntry - 1;
        }
        lastEntry = styles.ncc(last);
        if (lastEntry < 0)
        {
            lastEntry = -lastEntry - 2;
        }
        if (lastEntry < firstEntry)
        {
            boundsResolved = true;
            firstEntry = -1;
            lastEntry = -1;
            firstOffset = -1;
            lastOffset = -1;
        }
        else
        {
            // With one entry in range, its cell is read now. An entry without a cell here leaves
            // the cursor empty.
            if (lastEntry == firstEntry)
            {
                boundsResolved = true;
                IndexEntry entry = styles.nce(firstEntry);
                current = xcq(entry, columnIndex);
                if (current != xco)
                {
                    firstOffset = entry.acbp() - startRow;
                    lastOffset = firstOffset;
                    currentOffset = firstOffset;
                    return;
                }
                firstEntry = -1;
                lastEntry = -1;
                firstOffset = -1;
                lastOffset = -1;
            }
            else
            {
                firstOffset = styles.nce(firstEntry).acbp() - startRow;
                lastOffset = styles.nce(lastEntry).acbp() - startRow;
                // One before firstEntry, so the first MoveNext reads firstEntry itself.
                position = firstEntry - 1;
            }
        }
    }
    /// <summary>
    /// Copies every field except position, which starts at 0. A null context falls back to the
    /// source's xcm.
    /// </summary>
    private RangeCursor3(RangeCursor3 source, EvalContext context)
        : base((context == null) ? source.xcm : context, source.xco)
    {
        rangeStyles = source.rangeStyles;
        startRow = source.startRow;
        endRow = source.endRow;
        column = source.column;
        currentOffset = source.currentOffset;
        boundsResolved = source.boundsResolved;
        firstEntry = source.firstEntry;
        lastEntry = source.lastEntry;
        firstOffset = source.firstOffset;
        lastOffset = source.lastOffset;
        current = source.current;
    }
    public override ICursor Transpose()
    {
        return new RangeCursor3(this, xcm);
    }
    public override ICursor Slice(EvalContext context)
    {
        return new RangeCursor3(this, context);
    }
    public override int RowCount()
    {
        return endRow - startRow + 1;
    }
    public override int ColumnCount()
    {
        return 1;
    }
    public override int CellCount()
    {
        return RowCount();
    }
    public override bool IsSingleCell()
    {
        return false;
    }
    public override bool IsRowWise()
    {
        return false;
    }
    public override bool IsColumnWise()
    {
        return true;
    }
    public override Cell2 GetValue(int row, int col)
    {
        return Evaluate(row);
    }
    /// <summary>
    /// Rows outside the bounds give null, and a row without an entry gives xco. The single-entry
    /// case answers from the cache.
    /// </summary>
    public override Cell2 Evaluate(int row)
    {
        if (row < firstOffset || row > lastOffset)
        {
            return null;
        }
        if (firstOffset == lastOffset)
        {
            return current;
        }
        int index = rangeStyles.ncc(row + startRow);
        if (index < 0)
        {
            return xco;
        }
        return xcq(rangeStyles.nce(index), column);
    }
    /// <summary>
    /// In the single-entry case position is set to 0, which lets MoveNext report the cached cell
    /// once.
    /// </summary>
    public override void Reset()
    {
        if (firstEntry > -1 && firstOffset != lastOffset)
        {
            position = firstEntry - 1;
            return;
        }
        position = 0;
    }
    public override bool Contains(int row, int col)
    {
        return IsValidIndex(row);
    }
    /// <summary>
    /// Moves to the first entry at or after the offset that holds a cell. Returns true even when
    /// that cell lies after the requested row. A request behind currentOffset restarts from
    /// firstEntry.
    /// </summary>
    public override bool IsValidIndex(int row)
    {
        if (row > lastOffset)
        {
            return false;
        }
        if (firstOffset == lastOffset)
        {
            position = 0;
            return true;
        }
        if (currentOffset == row)
        {
            return true;
        }
        if (currentOffset > row)
        {
            position = firstEntry;
        }
        else
        {
            position++;
        }
        row += startRow;
        while (position <= lastEntry)
        {
            IndexEntry entry = rangeStyles.nce(position);
            if (entry.acbp() >= row)
            {
                current = xcq(entry, column);
                if (current != xco)
                {
                    currentOffset = entry.acbp() - startRow;
                    return true;
                }
            }
            position++;
        }
        return false;
    }
    /// <summary>
    /// The single-entry path sets position to -1, so later calls fail until Reset.
    /// </summary>
    public override bool MoveNext()
    {
        if (firstOffset < 0)
        {
            return false;
        }
        if (firstOffset == lastOffset)
        {
            if (position < 0)
            {
                return false;
            }
            position = -1;
            return true;
        }
        if (position >= lastEntry)
        {
            return false;
        }
        // Reads the first candidate; the loop below treats the rest the same way.
        position++;
        IndexEntry entry = rangeStyles.nce(position);
        current = xcq(entry, column);
        if (current != xco)
        {
            currentOffset = entry.acbp() - startRow;
            return true;
        }
        position++;
        while (position <= lastEntry)
        {
            entry = rangeStyles.nce(position);
            current = xcq(entry, column);
            if (current != xco)
            {
                currentOffset = entry.acbp() - startRow;
                return true;
            }
            position++;
        }
        return false;
    }
    public override Cell2 Current()
    {
        return current;
    }
    public override int CurrentRow()
    {
        return currentOffset;
    }
    public override int CurrentColumn()
    {
        return 0;
    }
    public override int CurrentIndex()
    {
        return currentOffset;
    }
    /// <summary>
    /// A row without an entry wraps xco as a Reference.
    /// </summary>
    public override ICursor Column(int row)
    {
        int index = rangeStyles.ncc(row + startRow);
        if (index < 0)
        {
            return new ScalarTensorWrapper(xco, ValueKind4.Reference);
        }
        return new ScalarTensorWrapper(xcq(rangeStyles.nce(index), column));
    }
    public override ICursor SliceWithRange(int row, int start, int count, ValueKind4 kind)
    {
        int index = rangeStyles.ncc(row + startRow);
        if (index < 0)
        {
            return new ScalarTensorWrapper(xco, kind);
        }
        return new ScalarTensorWrapper(xcq(rangeStyles.nce(index), column), kind);
    }
    public override ICursor GetRow(int index)
    {
        return this;
    }
    public override ICursor ClipRange(int index, int start, int count, ValueKind4 kind)
    {
        if (start == 0 && count == RowCount())
        {
            return this;
        }
        // The relative start becomes absolute: startRow 10, start 2 and count 3 cover rows 12 to
        // 14.
        start += startRow;
        return new RangeCursor3(xcm, rangeStyles, column, start, start + count - 1);
    }
    public override bool IsFiltered()
    {
        return boundsResolved;
    }
    public override int FirstRow()
    {
        if (!boundsResolved)
        {
            ResolveBounds();
        }
        return firstOffset;
    }
    public override int LastRow()
    {
        if (!boundsResolved)
        {
            ResolveBounds();
        }
        return lastOffset;
    }
    public override int FirstColumn()
    {
        if (!boundsResolved)
        {
            ResolveBounds();
        }
        if (firstOffset >= 0)
        {
            return 0;
        }
        return -1;
    }
    public override int LastColumn()
    {
        if (!boundsResolved)
        {
            ResolveBounds();
        }
        if (firstOffset >= 0)
        {
            return 0;
        }
        return -1;
    }
    public override int FirstIndex()
    {
        if (!boundsResolved)
        {
            ResolveBounds();
        }
        return firstOffset;
    }
    public override int LastIndex()
    {
        if (!boundsResolved)
        {
            ResolveBounds();
        }
        return lastOffset;
    }
    /// <summary>
    /// Scans forward for the first entry holding a cell and backward for the last. A single hit
    /// switches to single-entry mode, and no hit sets every bound to -1.
    /// </summary>
    private void ResolveBounds()
    {
        boundsResolved = true;
        position = firstEntry;
        while (position <= lastEntry)
        {
            IndexEntry entry = rangeStyles.nce(position);
            current = xcq(entry, column);
            if (current != xco)
            {
                firstEntry = position;
                firstOffset = entry.acbp() - startRow;
                if (position < lastEntry)
                {
                    position = lastEntry;
                    while (position > firstEntry)
                    {
                        entry = rangeStyles.nce(position);
                        current = xcq(entry, column);
                        if (current != xco)
                        {
                            lastEntry = position;
                            lastOffset = entry.acbp() - startRow;
                            return;
                        }
                        position--;
                    }
                }
                // current is reread because the backward scan overwrote it.
                lastEntry = firstEntry;
                lastOffset = firstOffset;
                currentOffset = firstOffset;
                current = xcq(rangeStyles.nce(firstEntry), column);
                return;
            }
            position++;
        }
        firstEntry = -1;
        lastEntry = -1;
        firstOffset = -1;
        lastOffset = -1;
    }
}
