using System;
using System.Collections.Generic;
using System.Drawing;

internal sealed class ColumnLayout3 : LayoutBase2
{
    private int top;

    private int spacing;

    private int minWidth;

    private int limit;

    private int minTop;

    private int minBottom;

    private int maxBottom;

    private bool finished;

    private readonly IndexedList2<Cell2> cells;

    private int rowCount;

    private int columnCount;

    /// <summary>
    /// Seeds the base with one span from bounds.X to bounds.Right and takes bounds.Y as the top.
    /// The minimums start at 1073741823, so the first Math.Min in UpdateLimit or AppendSpans
    /// replaces them with a real value. maxBottom keeps its default of 0.
    /// </summary>
    internal ColumnLayout3(Rectangle bounds, int spacingValue) : base()
    {
        bajz(new List<Span>(1));
        Span span = new Span(bounds.X, bounds.Right);
        bajz().Add(span);
        SetTop(bounds.Y);
        SetSpacing(spacingValue);
        bajz(1073741823);
        cells = new IndexedList2<Cell2>();
        SetMinWidth(1073741823);
        SetLimit(1073741823);
        SetMinTop(1073741823);
        SetMinBottom(1073741823);
    }

    internal int GetTop()
    {
        return top;
    }

    private void SetTop(int value)
    {
        top = value;
    }

    internal int GetSpacing()
    {
        return spacing;
    }

    internal void SetSpacing(int value)
    {
        spacing = value;
    }

    internal int GetMinWidth()
    {
        return minWidth;
    }

    private void SetMinWidth(int value)
    {
        minWidth = value;
    }

    internal int GetLimit()
    {
        return limit;
    }

    private void SetLimit(int value)
    {
        limit = value;
    }

    /// <summary>
    /// Falls back to 1073741823 when the limit is zero or less, or is larger than minWidth. For
    /// example, limit 40 with minWidth 60 gives 40, while limit 80 with minWidth 60 gives
    /// 1073741823.
    /// </summary>
    internal int GetEffectiveLimit()
    {
        if ((((0 >= GetLimit()) || (GetLimit() > GetMinWidth()))))
        {
            return 1073741823;
        }

        return GetLimit();
    }

    internal int GetMinTop()
    {
        return minTop;
    }

    private void SetMinTop(int value)
    {
        minTop = value;
    }

    internal int GetMinBottom()
    {
        return minBottom;
    }

    private void SetMinBottom(int value)
    {
        minBottom = value;
    }

    internal int GetMaxBottom()
    {
        return maxBottom;
    }

    private void SetMaxBottom(int value)
    {
        maxBottom = value;
    }

    internal bool IsFinished()
    {
        return finished;
    }

    internal void SetFinished(bool value)
    {
        finished = value;
    }

    internal IndexedList2<Cell2> GetCells()
    {
        return cells;
    }

    internal bool HasRows()
    {
        return (GetRowCount() > 0);
    }

    /// <summary>
    /// Rows and columns are counted separately by AppendSpans, so this is the total of both.
    /// </summary>
    internal int GetTotalCount()
    {
        return (GetRowCount() + GetColumnCount());
    }

    internal int GetRowCount()
    {
        return rowCount;
    }

    private void SetRowCount(int value)
    {
        rowCount = value;
    }

    internal int GetColumnCount()
    {
        return columnCount;
    }

    private void SetColumnCount(int value)
    {
        columnCount = value;
    }

    /// <summary>
    /// Acts only when the floating item's bfib().ewof() is true and the dwth..dwtj ranges of rect
    /// and other overlap. Ranges that only touch, where one's dwtj equals the other's dwth, do not
    /// count. The limit can only shrink, to rect's dwth measured from top.
    /// </summary>
    internal void UpdateLimit(FloatingLayoutBase floating, LayoutRect rect, LayoutRect other)
    {
        if ((!floating.bfib().ewof()))
        {
            return;
        }

        if (((rect.dwtj() <= other.dwth()) || (other.dwtj() <= rect.dwth())))
        {
            return;
        }

        int offset = (rect.dwth() - GetTop());
        SetLimit(Math.Min(GetLimit(), offset));
    }

    /// <summary>
    /// Each call counts one row or one column, chosen by bfib().ewof(). The row branch takes the
    /// span of all rects and uses the span's end as the bottom unless rect.dwtl() is true. The
    /// column branch reads rects[0] only, so it needs a non-empty array.
    /// </summary>
    internal void AppendSpans(FloatingLayoutBase floating, LayoutRect rect, LayoutRect[] rects)
    {
        int count;
        int bottom = rect.dwtj();
        int width;
        int topOffset;
        int bottomOffset;
        if (floating.bfib().ewof())
        {
            count = GetRowCount();
            SetRowCount(count + 1);
            int start;
            int end;
            GetBounds(rects, out start, out end);
            if ((!rect.dwtl()))
            {
                bottom = end;
            }

            width = (start - GetTop());
            SetMinWidth(Math.Min(GetMinWidth(), width));
        }
        else
        {
            count = GetColumnCount();
            SetColumnCount(count + 1);
            topOffset = (rects[0].dwth() - GetTop());
            SetMinTop(Math.Min(GetMinTop(), topOffset));
            bottomOffset = (rects[0].dwtj() - GetTop());
            SetMinBottom(Math.Min(GetMinBottom(), bottomOffset));
        }

        // Both branches lower the base value through bajz, never raise it.
        bajz(Math.Min(this.baka(), bottom));
    }

    internal void MarkCells(LayoutRect[] rects, bool mark)
    {
        int startIndex;
        int endIndex;
        Cell2 startCell;
        Cell2 endCell;
        int start;
        int end;
        // Cell indices are offsets from top, and both cells are created whether or not mark is
        // set. Only mark flags the start cell with cbwr and the end cell with cbws.
        GetBounds(rects, out start, out end);
        startIndex = (start - GetTop());
        endIndex = (end - GetTop());
        startCell = GetOrCreateCell(startIndex);
        endCell = GetOrCreateCell(endIndex);
        if (mark)
        {
            startCell.cbwr(true);
            endCell.cbws(true);
        }
    }

    /// <summary>
    /// Gives the smallest dwth and the largest dwtj over rects. For example, (10,20) and (5,15)
    /// give start 5 and end 20. An empty array gives top for both.
    /// </summary>
    private void GetBounds(LayoutRect[] rects, out int start, out int end)
    {
        if ((rects.Length == 0))
        {
            start = GetTop();
            end = GetTop();
            return;
        }

        start = rects[0].dwth();
        end = rects[0].dwtj();
        for (int i = 1; (i < rects.Length); i++)
        {
            LayoutRect item = rects[i];
            start = Math.Min(start, item.dwth());
            end = Math.Max(end, item.dwtj());
        }
    }

    private Cell2 GetOrCreateCell(int index)
    {
        // A null slot gets a new Cell2 that is stored back, so later calls at the same index share
        // it.
        Cell2 cell = GetCells()[index];
        if (cell == null)
        {
            cell = new Cell2();
            GetCells()[index] = cell;
        }

        return cell;
    }

    internal void ExtendBottom(int value)
    {
        // maxBottom starts at 0, so offsets at or above top raise it and negative ones leave it
        // unchanged.
        int offset = (value - GetTop());
        SetMaxBottom(Math.Max(GetMaxBottom(), offset));
    }

    internal override void Resize(int first, int second)
    {
        base.Resize(first, second);
        // Top is recomputed through the static LayoutBase2.baka, so later offsets measured from
        // top use the resized origin.
        SetTop(LayoutBase2.baka(GetTop(), second));
    }
}
