/*
 * Derives layout limits for a cell from the borders of the cell and its following siblings. The
 * constructor runs Initialize once, and the getters only read what it stored. It keeps the borders
 * of the parent's first child and, per side, the border reaching furthest across the cell and its
 * later siblings. From siblings at the table depth it also keeps a minimum trailing offset and a
 * span narrowed by their trailing borders.
 */
using System;

/// <summary>
/// Collects the borders of a cell and of the cells that follow it.
/// </summary>
internal sealed class ClipBounds
{
    internal ClipBounds(CellContext cell)
    {
        Initialize(cell);
    }

    internal CellOffsets GetBounds()
    {
        return mBounds;
    }

    private void SetBounds(CellOffsets value)
    {
        mBounds = value;
    }

    internal LayoutSpan GetRange()
    {
        return mRange;
    }

    private void SetRange(LayoutSpan value)
    {
        mRange = value;
    }

    internal CellOffsets GetInnerBounds()
    {
        return mInnerBounds;
    }

    private void SetInnerBounds(CellOffsets value)
    {
        mInnerBounds = value;
    }

    private int GetMinimumOffset()
    {
        return mMinimumOffset;
    }

    private void SetMinimumOffset(int value)
    {
        mMinimumOffset = value;
    }

    internal bool HasClip()
    {
        return GetMinimumOffset() > 0;
    }

    private void Initialize(CellContext cell)
    {
        SetBounds(CellOffsets.ComputeCellBorders(cell.GetParent().GetFirstChild()));
        CellOffsets rowContent;
        CellOffsets rowProps = CellOffsets.ComputeCellBorders(cell);

        LayoutSpan fitWidthBoundary = new LayoutSpan(0, 1073741823);

        CellContext n;
        // 1073741823 (2^30 - 1) is the starting value for the minimum; if no sibling is at the
        // table depth it stays unchanged, and HasClip still reports true, because it only tests
        // for a value above zero.
        int rowIndex = 1073741823;
        int childRowsTableDepth = CellHelper.GetTableDepth(cell);

        // The walk starts at the cell itself, so its own borders take part, and it continues
        // through later siblings only.
        for (n = cell; n != null; n = n.GetNextSibling())
        {
            rowContent = CellOffsets.ComputeCellBorders(n);
            // Each side keeps whichever border has the larger EffectiveEnd; on a tie the earlier
            // border stays.
            if (rowProps.LeadingOffset().EffectiveEnd() < rowContent.LeadingOffset().EffectiveEnd())
                rowProps.SetLeadingOffset(rowContent.LeadingOffset());

            if (rowProps.TrailingOffset().EffectiveEnd() < rowContent.TrailingOffset().EffectiveEnd())
                rowProps.SetTrailingOffset(rowContent.TrailingOffset());

            if (IsChildOfRowsTable(n, childRowsTableDepth))
            {
                rowIndex = Math.Min(rowIndex, rowContent.TrailingOffset().Offset());
                // The span's offset only grows and its length only shrinks: starting from (0,
                // 1073741823), trailing borders (10, 50) and then (20, 40) leave offset 20 and
                // length 40.
                fitWidthBoundary.Offset(Math.Max(
                    fitWidthBoundary.Offset(), rowContent.TrailingOffset().Offset()));
                fitWidthBoundary.Length(Math.Min(
                    fitWidthBoundary.Length(), rowContent.TrailingOffset().Length()));
            }
        }

        SetInnerBounds(rowProps);
        SetMinimumOffset(rowIndex);
        SetRange(fitWidthBoundary);
    }

    private static bool IsChildOfRowsTable(CellContext node, int rowsTableDepth)
    {
        return (node.GetDepth() == rowsTableDepth);
    }

    private CellOffsets mBounds;
    private LayoutSpan mRange;
    private CellOffsets mInnerBounds;
    private int mMinimumOffset;
}
