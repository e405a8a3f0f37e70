/*
 * Groups one document part's layout nodes and works out their extent once, at construction. Each
 * node gives a column (csgt), a first row (csgv) and a length (csgw), with csgv + csgw - 1 taken
 * as its last row. ComputeBounds folds these into min and max column, rowStart, rowEnd, rowLast
 * and the largest first row. Overlaps, ShiftStart and ShiftEnd then work on that row range, and
 * callers set the started, closed and marked flags.
 */
using ZenbeMex;

internal sealed class SpanTracker
{
    private readonly IDocumentPart owner;
    private readonly int index;
    private readonly System.Collections.Generic.List<ILayoutNode> entries;
    private bool isStarted;
    private bool isClosed;
    private bool isMarked;

    private int maxRowStart = int.MinValue;
    private int minColumn = int.MaxValue;
    private int maxColumn = int.MinValue;
    private int rowStart = int.MaxValue;
    private int rowEnd = int.MaxValue;
    private int rowLast = int.MinValue;

    internal SpanTracker(IDocumentPart part, int position, System.Collections.Generic.List<ILayoutNode> nodes)
    {
        owner = part;
        index = position;
        entries = nodes;
        ComputeBounds();
    }

    /// <summary>
    /// True when either tracker's rowStart lies within the other's rowStart..rowLast, inclusive.
    /// For example, rows 1-4 and 4-6 overlap, but 1-3 and 4-6 do not.
    /// </summary>
    internal bool Overlaps(SpanTracker other)
    {
        return other.GetRowStart() >= GetRowStart() && other.GetRowStart() <= GetRowLast() || GetRowStart() >= other.GetRowStart() && (GetRowStart() <= other.GetRowLast());
    }

    /// <summary>
    /// Returns 0 without an owner. With a null parent it uses the first coho() entry; otherwise it
    /// uses cohn for the parent's column.
    /// </summary>
    internal double Measure(ILayoutParent parent)
    {
        if (GetOwner() == null)
        {
            return 0.0;
        }

        return parent == null ? GetOwner().coho()[0].ajyz() : GetOwner().cohn(parent.csgt()).ajyz();
    }

    /// <summary>
    /// rowEnd is recomputed only when it spans exactly rowStart..rowLast, which keeps that span
    /// intact. For example, with rowStart 1, rowEnd 4 and rowLast 4, ShiftStart(2) sets rowEnd to
    /// 3.
    /// </summary>
    internal void ShiftStart(int start)
    {
        if (GetRowStart() + GetRowEnd() == GetRowLast() + 1)
        {
            SetRowEnd(GetRowLast() - start + 1);
        }
        SetRowStart(start);
    }

    internal void ShiftEnd(int end)
    {
        if (GetRowStart() + GetRowEnd() == GetRowLast() + 1)
        {
            SetRowEnd(end - GetRowStart() + 1);
        }
        SetRowLast(end);
    }

    /// <summary>
    /// The &lt;= test lets a node with an equal start shrink rowEnd. For example, nodes (csgv 2,
    /// csgw 3) then (1, 2) give rowStart 1, rowEnd 2, rowLast 4 and maxRowStart 2.
    /// </summary>
    private void ComputeBounds()
    {
        foreach (var node in GetEntries())
        {
            if (node.csgt() < GetMinColumn())
            {
                SetMinColumn(node.csgt());
            }
            if (node.csgt() > GetMaxColumn())
            {
                SetMaxColumn(node.csgt());
            }
            if (node.csgv() <= GetRowStart())
            {
                SetRowStart(node.csgv());
                if (node.csgw() <= GetRowEnd())
                {
                    SetRowEnd(node.csgw());
                }
            }
            if (node.csgv() + node.csgw() - 1 > GetRowLast())
            {
                SetRowLast(node.csgv() + node.csgw() - 1);
            }
            if (node.csgv() > maxRowStart)
            {
                maxRowStart = node.csgv();
            }
        }
    }

    internal IDocumentPart GetOwner()
    {
        return owner;
    }

    internal int GetIndex()
    {
        return index;
    }

    internal System.Collections.Generic.List<ILayoutNode> GetEntries()
    {
        return entries;
    }

    internal int GetMinColumn()
    {
        return minColumn;
    }

    void SetMinColumn(int value)
    {
        minColumn = value;
    }

    internal int GetMaxColumn()
    {
        return maxColumn;
    }

    void SetMaxColumn(int value)
    {
        maxColumn = value;
    }

    internal int GetRowStart()
    {
        return rowStart;
    }

    void SetRowStart(int value)
    {
        rowStart = value;
    }

    internal int GetRowEnd()
    {
        return rowEnd;
    }

    void SetRowEnd(int value)
    {
        rowEnd = value;
    }

    internal int GetRowLast()
    {
        return rowLast;
    }

    void SetRowLast(int value)
    {
        rowLast = value;
    }

    /// <summary>
    /// This counts from the largest first row, not from rowStart; in the example above, 4 + 1 - 2 =
    /// 3.
    /// </summary>
    internal int CountRows()
    {
        return GetRowLast() + 1 - maxRowStart;
    }

    internal int CountColumns()
    {
        return GetMaxColumn() - GetMinColumn() + 1;
    }

    internal Paragraph GetParagraph()
    {
        return GetOwner().cohr();
    }

    internal bool GetIsStarted()
    {
        return isStarted;
    }

    internal void SetIsStarted(bool value)
    {
        isStarted = value;
    }

    internal bool GetIsClosed()
    {
        return isClosed;
    }

    internal void SetIsClosed(bool value)
    {
        isClosed = value;
    }

    internal bool IsOpenStart()
    {
        return !GetIsClosed() && GetIsStarted();
    }

    internal bool GetIsMarked()
    {
        return isMarked;
    }

    internal void SetIsMarked(bool value)
    {
        isMarked = value;
    }
}
