/*
 * Lays out one LayoutLine, made of column nodes plus optional note separators, by feeding them to
 * a LayoutCursor2 tracker. LayoutLine stores the line and split flags and returns true early when
 * splitting is not forced and CanFit succeeds. Otherwise it lays out the separators, calls
 * PrepareLine, handles a separator that uses up all available space, lays out the columns, fits
 * the last column and detaches an empty line. It returns true when no further work is left on the
 * line (early fit, Finish, or detached) and false after marking a non-empty line laid out.
 * Subclasses supply CanFit, PrepareLine and Finish.
 */
using System;
using System.Collections.Generic;

internal abstract class LineLayouter
{
    protected abstract void Finish();

    protected abstract bool CanFit();

    protected abstract void PrepareLine();

    protected LineLayouter()
    {
        tracker = new LayoutCursor2();
    }

    protected internal LayoutLine GetLine()
    {
        return line;
    }

    protected internal void SetLine(LayoutLine value)
    {
        line = value;
    }

    internal LayoutColumn GetColumnHolder()
    {
        return (LayoutColumn)GetLine().FindAncestor(LayoutElementKinds.Column);
    }

    internal bool LayoutLine(LayoutLine layoutLine, int available, bool allowSplit, bool forceSplit)
    {
        SetLine(layoutLine);
        SetForceSplit(forceSplit);
        SetAllowSplit(allowSplit);
        if (!IsForceSplit() && CanFit())
        {
            return true;
        }

        LayoutSeparators();

        PrepareLine();

        // The separator alone uses up the space when available minus its start number is zero or
        // less; for example, available 100 and start 100 gives 0. If the column already has
        // content, an EndnoteMover, or a column that cannot split, finishes here. Otherwise
        // splitting is enabled for any type except EndnoteMover.
        if (available - GetLine().GetSeparator().GetStartNumber() <= 0)
        {
            bool isEndnoteMover = this is EndnoteMover;
            if (!GetColumnHolder().IsEmpty())
            {
                if (isEndnoteMover || !Attribute2.CanSplit(GetColumnHolder()))
                {
                    Finish();
                    return true;
                }
            }

            SetAllowSplit(!isEndnoteMover);
        }

        LayoutColumns(available);
        if (!GetLine().IsEmpty())
        {
            FitLastColumn(available);
        }

        if (GetLine().IsEmpty())
        {
            GetLine().Detach();
            return true;
        }

        GetLine().SetLaidOut(true);
        return false;
    }

    internal bool HasOverflow()
    {
        return GetTracker().HasPendingWork();
    }

    /// <summary>
    /// Nothing changes when the line has no columns, or when the last column's top plus extent plus
    /// the continuation separator's number fits in available.
    /// </summary>
    private void FitLastColumn(int available)
    {
        if (GetLine().GetColumnCount() <= 0)
            return;

        int gridBeforeWidth = GetLine().GetContinuationSeparator().GetCurrentNumber();
        if (GetLine().GetLastColumn().Top() + GetLine().GetLastColumn().GetExtent() + gridBeforeWidth <= available)
            return;
        bool invalidValue = GetLine().GetFirstColumn() == GetLine().GetLastColumn();
        // If the continuation separator needs at least the space left below the first column's
        // top, the last column moves to the next line. The exception is a single column (first
        // equals last) with splitting allowed, which is laid out again against the separator's
        // start number.
        if (gridBeforeWidth >= available - GetLine().GetFirstColumn().Top())
        {
            if (!invalidValue || !AllowSplit())
            {
                GetLine().GetLastColumn().MoveToLine(GetLine().GetNextLine());
                return;
            }

            LayoutColumns(GetLine().GetSeparator().GetStartNumber());
            return;
        }

        int reducedWidth = GetLine().GetLastColumn().Top();
        int mapWidth = available - GetLine().GetContinuationSeparator().GetCurrentNumber();
        // For example, available 500, continuation 50 and last top 300 give max(300, 450) = 450.
        // If the line still overflows, the retry subtracts the last column's depth minus its
        // extent.
        int maxWidth = Math.Max(reducedWidth, mapWidth);
        LayoutColumns(maxWidth);
        if (GetLine().GetExtent() > available)
        {
            int crossedWidth = GetLine().GetLastColumn().GetDepth() - GetLine().GetLastColumn().GetExtent();
            LayoutColumns(maxWidth - crossedWidth);
        }
    }

    private void LayoutColumns(int available)
    {
        for (LayerNode column = GetLine().GetFirstColumn(); column != null; column = (LayerNode)column.NextSibling())
        {
            column.Relink();
            // For example, available 400 and a column top of 420 give width 0. That column, unless
            // it is an end marker, moves to a clone of the line and the loop stops.
            int mapWidth = Math.Max(0, available - column.Top());
            if (mapWidth <= 0 && !column.IsEndMarker())
            {
                LayoutLine nextLine = (LayoutLine)GetLine().CloneInContainer();
                column.MoveToLine(nextLine);
                return;
            }

            // Only the first column may split, and only when splitting is allowed.
            GetTracker().LayoutContainer(column, mapWidth, AllowSplit() && column == GetLine().GetFirstColumn(), IsForceSplit());

            // Stops when the tracker removed the column from its parent, or when the tracker
            // reports pending work; the later columns are left untouched.
            if (!column.HasParent())
            {
                break;
            }

            column.SetLaidOut(true);
            if (GetTracker().HasPendingWork())
            {
                break;
            }
        }
    }

    private void LayoutSeparators()
    {
        LayoutSeparator(GetLine().GetSeparator());
        LayoutSeparator(GetLine().GetContinuationSeparator());
    }

    private void LayoutSeparator(NoteSeparatorStory separator)
    {
        if (separator == null)
            return;

        separator.SetWidthHint(GetLine().GetBounds().Width);
        // Separators get a large fixed limit instead of the available value given to LayoutLine,
        // so their layout is not bounded by the line's remaining space.
        GetTracker().LayoutContainer(separator, 1073741823, true, false);
        separator.SetLaidOut(true);
    }

    protected List<FootnoteElement2> GetElements()
    {
        // Returns null for an empty line, otherwise a list of copies of each child's source, so
        // the caller does not share the line's elements.
        if (GetLine().IsEmpty())
            return null;
        List<FootnoteElement2> result = new List<FootnoteElement2>();
        foreach (LayerNode node in GetLine().GetChildren(null, null))
        {
            result.Add((FootnoteElement2)((CloneableBase)node.GetSource()).Copy());
        }

        return result;
    }

    protected bool AllowSplit()
    {
        return allowSplit;
    }

    private void SetAllowSplit(bool value)
    {
        allowSplit = value;
    }

    protected bool IsForceSplit()
    {
        return forceSplit;
    }

    private void SetForceSplit(bool value)
    {
        forceSplit = value;
    }

    protected LayoutCursor2 GetTracker()
    {
        return tracker;
    }

    private LayoutLine line;
    private bool allowSplit;
    private bool forceSplit;
    private readonly LayoutCursor2 tracker;
}
