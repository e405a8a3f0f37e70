/*
 * Summarises a group of paragraph-format items that belong to a table. The constructor scans the
 * items once, taking the range of their GetSpaceBefore values as the index range and their
 * GetSpaceAfter to GetSpaceAfter + GetIndentRight - 1 extents as the start, count and end.
 * Overlaps compares these extents between groups, and AdjustStart and AdjustEnd move them later.
 * Three flags, started, closed and locked, track processing state; IsPending means started but not
 * yet closed.
 */
using System.Collections.Generic;
using ZenbeMex;

internal sealed class CellSpan
{
    private readonly ShapeContext3 table;
    private readonly int index;
    private readonly List<IParagraphFormat> items;
    private bool started;
    private bool closed;
    private bool locked;
    /// <summary>
    /// Min fields start at int.MaxValue and max fields at int.MinValue, so the first item in
    /// ComputeBounds replaces each one; with an empty item list they keep these starting values.
    /// </summary>
    private int maxSpan = int.MinValue;
    private int minIndex = int.MaxValue;
    private int maxIndex = int.MinValue;
    private int minStart = int.MaxValue;
    private int minCount = int.MaxValue;
    private int maxEnd = int.MinValue;
    /// <summary>
    /// Bounds are computed only here, so items added to the list afterwards are not reflected in
    /// them.
    /// </summary>
    internal CellSpan(ShapeContext3 table, int index, List<IParagraphFormat> items)
    {
        this.table = table;
        this.index = index;
        this.items = items;
        ComputeBounds();
    }
    /// <summary>
    /// True exactly when the closed ranges [minStart, maxEnd] of the two spans intersect. For
    /// example, this span 2..5 and other 4..9 return true because 4 lies in 2..5. With other 0..1
    /// the code takes the inner branch, and 2 &gt; 1 gives false.
    /// </summary>
    internal bool Overlaps(CellSpan other)
    {
        if (other.GetMinStart() < GetMinStart() || other.GetMinStart() > GetMaxEnd())
        {
            if (GetMinStart() >= other.GetMinStart())
            {
                return !(GetMinStart() > other.GetMaxEnd());
            }
            return false;
        }
        return true;
    }
    /// <summary>
    /// With no table the result is 0.0; with no layout the first table entry is used; otherwise the
    /// entry is looked up by the layout's GetSpaceBefore.
    /// </summary>
    internal double GetCellValue(CellLayout2 layout)
    {
        if (GetTable() == null)
        {
            return 0.0;
        }
        if (layout == null)
        {
            return GetTable().GetEntries()[0].dtov();
        }
        return GetTable().FindById(layout.GetSpaceBefore()).dtov();
    }
    /// <summary>
    /// When the count reaches exactly to the end, the count is recomputed so it still does. For
    /// example, start 2, count 4, end 5 satisfies 2 + 4 == 6; AdjustStart(0) then gives count 6 and
    /// start 0.
    /// </summary>
    internal void AdjustStart(int start)
    {
        if (GetMinStart() + GetMinCount() == GetMaxEnd() + 1)
        {
            SetMinCount(GetMaxEnd() - start + 1);
        }
        SetMinStart(start);
    }
    /// <summary>
    /// Same rule on the end side: start 2, count 4, end 5 with AdjustEnd(7) gives count 6 and end
    /// 7. If the count did not reach the end, only the end moves.
    /// </summary>
    internal void AdjustEnd(int end)
    {
        if (GetMinStart() + GetMinCount() == GetMaxEnd() + 1)
        {
            SetMinCount(end - GetMinStart() + 1);
        }
        SetMaxEnd(end);
    }
    private void ComputeBounds()
    {
        foreach (IParagraphFormat item in GetItems())
        {
            if (item.GetSpaceBefore() < GetMinIndex())
            {
                SetMinIndex(item.GetSpaceBefore());
            }
            if (item.GetSpaceBefore() > GetMaxIndex())
            {
                SetMaxIndex(item.GetSpaceBefore());
            }
            // With <=, a later item with an equal start still takes it. minCount only shrinks and
            // is never reset on a new start, so it can come from another item. Items (after 5,
            // right 1) then (after 2, right 3) give start 2 but count 1.
            if (item.GetSpaceAfter() <= GetMinStart())
            {
                SetMinStart(item.GetSpaceAfter());
                if (item.GetIndentRight() <= GetMinCount())
                {
                    SetMinCount(item.GetIndentRight());
                }
            }
            // maxEnd is the last position covered by any item. Items (2, 3) and (5, 1) give max(4,
            // 5) = 5.
            if (item.GetSpaceAfter() + item.GetIndentRight() - 1 > GetMaxEnd())
            {
                SetMaxEnd(item.GetSpaceAfter() + item.GetIndentRight() - 1);
            }
            if (item.GetSpaceAfter() > maxSpan)
            {
                maxSpan = item.GetSpaceAfter();
            }
        }
    }
    internal ShapeContext3 GetTable()
    {
        return table;
    }
    internal int GetIndex()
    {
        return index;
    }
    internal List<IParagraphFormat> GetItems()
    {
        return items;
    }
    internal int GetMinIndex()
    {
        return minIndex;
    }
    private void SetMinIndex(int value)
    {
        minIndex = value;
    }
    internal int GetMaxIndex()
    {
        return maxIndex;
    }
    private void SetMaxIndex(int value)
    {
        maxIndex = value;
    }
    internal int GetMinStart()
    {
        return minStart;
    }
    private void SetMinStart(int value)
    {
        minStart = value;
    }
    internal int GetMinCount()
    {
        return minCount;
    }
    private void SetMinCount(int value)
    {
        minCount = value;
    }
    internal int GetMaxEnd()
    {
        return maxEnd;
    }
    private void SetMaxEnd(int value)
    {
        maxEnd = value;
    }
    /// <summary>
    /// Length from the largest start to maxEnd inclusive. Items (2, 3) and (5, 1) give 5 + 1 - 5 =
    /// 1.
    /// </summary>
    internal int GetSpanLength()
    {
        return GetMaxEnd() + 1 - maxSpan;
    }
    /// <summary>
    /// Inclusive count of the index range; indices 3 to 7 give 5.
    /// </summary>
    internal int GetIndexCount()
    {
        return GetMaxIndex() - GetMinIndex() + 1;
    }
    internal Paragraph GetParagraph()
    {
        return GetTable().GetLastParagraph();
    }
    internal bool GetStarted()
    {
        return started;
    }
    internal void SetStarted(bool value)
    {
        started = value;
    }
    internal bool GetClosed()
    {
        return closed;
    }
    internal void SetClosed(bool value)
    {
        closed = value;
    }
    internal bool IsPending()
    {
        if (!GetClosed())
        {
            return GetStarted();
        }
        return false;
    }
    internal bool GetLocked()
    {
        return locked;
    }
    internal void SetLocked(bool value)
    {
        locked = value;
    }
}
