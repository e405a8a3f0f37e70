/*
 * Computes bounds for a table cell from three sources: its row node, the cell plus every cell
 * before it, and those earlier cells that share one logical index. All of it is worked out once in
 * the constructor through Initialize. The setters are private, so the getters only return those
 * results.
 */
using System;

internal sealed class BoundsTracker
{
    CellMargins outerBounds;
    Extent2 range;
    CellMargins innerBounds;
    int depth;

    internal BoundsTracker(TableCell cell)
    {
        Initialize(cell);
    }

    internal CellMargins GetOuterBounds()
    {
        return outerBounds;
    }

    private void SetOuterBounds(CellMargins value)
    {
        outerBounds = value;
    }

    internal Extent2 GetRange()
    {
        return range;
    }

    private void SetRange(Extent2 value)
    {
        range = value;
    }

    internal CellMargins GetInnerBounds()
    {
        return innerBounds;
    }

    private void SetInnerBounds(CellMargins value)
    {
        innerBounds = value;
    }

    private int GetDepth()
    {
        return depth;
    }

    private void SetDepth(int value)
    {
        depth = value;
    }

    internal bool HasDepth()
    {
        return GetDepth() > 0;
    }

    private void Initialize(TableCell cell)
    {
        this.SetOuterBounds(CellMargins.FromCell(cell.GetRowNode().bgpa()));
        CellMargins bounds;
        CellMargins childBounds;
        childBounds = CellMargins.FromCell(cell);
        Extent2 clip;
        // The range starts at (0, 1073741823), so its primary side only grows from 0 and its
        // secondary side only shrinks.
        clip = new Extent2(0, 1073741823);
        // Starts at 1073741823 so the first matching cell sets the minimum. If no cell matches,
        // depth stays positive and HasDepth returns true.
        int coordsize = 1073741823;
        int group = TableLayout.GetMinBorderWidth(cell);

        // Walks from the cell itself back through GetPreviousCell, so the first comparison is the
        // cell against its own bounds.
        for (TableCell parent = cell; parent != null; parent = parent.GetPreviousCell())
        {
            bounds = CellMargins.FromCell(parent);
            // Start and end are each taken from a walked cell when its GetSecondaryPlusEffective()
            // is larger, so both keep the maximum.
            if (childBounds.GetStart().GetSecondaryPlusEffective() < bounds.GetStart().GetSecondaryPlusEffective())
            {
                childBounds.SetStart(bounds.GetStart());
            }

            if (childBounds.GetEnd().GetSecondaryPlusEffective() < bounds.GetEnd().GetSecondaryPlusEffective())
            {
                childBounds.SetEnd(bounds.GetEnd());
            }

            // Only cells whose GetLogicalIndex() equals TableLayout.GetMinBorderWidth(cell) feed
            // depth and range.
            if (IsInGroup(parent, group))
            {
                coordsize = Math.Min(coordsize, bounds.GetEnd().GetPrimary());
                clip.SetPrimary(Math.Max(clip.GetPrimary(), bounds.GetEnd().GetPrimary()));
                clip.SetSecondary(Math.Min(clip.GetSecondary(), bounds.GetEnd().GetSecondary()));
            }
        }

        this.SetInnerBounds(childBounds);
        this.SetDepth(coordsize);
        this.SetRange(clip);
    }

    private static bool IsInGroup(TableCell cell, int group)
    {
        return cell.GetLogicalIndex() == group;
    }
}
