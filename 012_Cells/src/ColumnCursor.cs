/*
 * Enumerates cell values in a row and column window by walking the entries of ranges.nbu in list
 * order. For each entry that has cells and whose GetRightChild lies in startRow..endRow, it opens
 * a KeyRangeCursor over the column span, and it stops at the first entry past endRow. index is -2
 * when the list is empty or the walk is finished, -1 before the first MoveNext, and otherwise the
 * list position of the current entry.
 */
using System;

internal sealed class ColumnCursor : CellArea
{
    private readonly CellRangeStyles ranges;
    private readonly int startRow;
    private readonly int endRow;
    private readonly int startColumn;
    private readonly int endColumn;
    private readonly bool shareValue;
    private KeyRangeCursor current;
    private int index;
    private CellValue2 cachedValue;

    public ColumnCursor(CellRangeStyles ranges, int startRow, int startColumn, int endRow, int endColumn, bool shareValue)
    {
        this.ranges = ranges;
        // With an empty list the cursor starts finished, so MoveNext returns false at once.
        if (this.ranges.nbu.Count < 1)
            index = -2;
        else
            index = -1;
        this.startRow = startRow;
        this.startColumn = startColumn;
        this.endRow = endRow;
        this.endColumn = endColumn;
        this.shareValue = shareValue;
    }

    public override void Reset()
    {
        // Only a cursor that has reached an entry is rewound; one that ended with -2 stays
        // finished.
        if (index > -1)
        {
            base.Reset();
            index = -1;
        }
    }

    public override object GetCurrent()
    {
        return CurrentKey();
    }

    public override int Size()
    {
        return current.Size();
    }

    public override int Position()
    {
        return current.Position();
    }

    public override CellValue2 CurrentKey()
    {
        // With shareValue the inner cursor's key object is returned as is; otherwise it is wrapped
        // once per position and cached until the next MoveNext clears it.
        if (shareValue)
            return current.CurrentKey();
        if (cachedValue == null)
            cachedValue = new CellValue2(current.CurrentKey());
        return cachedValue;
    }

    public override bool MoveNext()
    {
        cachedValue = null;
        if (index < -1)
            return false;
        if (index < 0)
        {
            IndexEntry entry = (IndexEntry)ranges.nbu[0];
            if (entry.GetRightChild() > endRow)
            {
                index = -2;
                return false;
            }
            if (entry.GetRightChild() >= startRow && entry.HasCells())
            {
                current = new KeyRangeCursor(entry, startColumn, endColumn);
                if (current.IsReady())
                {
                    index = 0;
                    return true;
                }
            }
            index = 1;
            if (MoveToNextEntry())
                return true;
            index = -2;
            return false;
        }
        if (current == null)
            return false;
        // While the open entry still reports ready the cursor stays on it; otherwise it moves on
        // from the next list index.
        if (current.IsReady())
            return true;
        index++;
        return MoveToNextEntry();
    }

    private bool MoveToNextEntry()
    {
        for (; index < ranges.nbu.Count; index++)
        {
            IndexEntry entry = (IndexEntry)ranges.nbu[index];
            if (entry.GetRightChild() > endRow)
                return false;
            if (entry.GetRightChild() >= startRow && entry.HasCells())
            {
                current = new KeyRangeCursor(entry, startColumn, endColumn);
                if (current.IsReady())
                    return true;
            }
        }
        current = null;
        return false;
    }
}
