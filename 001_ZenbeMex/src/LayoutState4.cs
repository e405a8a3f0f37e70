/*
 * An immutable snapshot of optional view and clip rectangles plus two sets of floating objects.
 * Equality and hashing look only at the two rectangles, so states that differ only in their
 * selected or expanded sets count as equal.
 */
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;

internal readonly struct LayoutState4
{
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public readonly RectangleF? ClipBounds;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public readonly RectangleF? ViewBounds;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public readonly ISet<FloatingObject> SelectedItems;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public readonly ISet<FloatingObject> ExpandedItems;

    public LayoutState4(RectangleF? viewBounds, RectangleF? clipBounds, ISet<FloatingObject> selectedItems, ISet<FloatingObject> expandedItems)
    {
        ViewBounds = viewBounds;
        ClipBounds = clipBounds;
        SelectedItems = selectedItems;
        ExpandedItems = expandedItems;
    }

    public override bool Equals(object obj)
    {
        LayoutState4 other;
        if (obj is LayoutState4)
            other = (LayoutState4)obj;
        else
            return false;

        RectangleF? first = other.ViewBounds;
        RectangleF? second = this.ViewBounds;
        // The view bounds match when both are absent, or both are present and equal. Any mismatch
        // returns false before the clip bounds are checked.
        if (first.HasValue == second.HasValue ? !first.HasValue || first.GetValueOrDefault() == second.GetValueOrDefault() : false)
        {
            second = other.ClipBounds;
            first = this.ClipBounds;
            if (second.HasValue != first.HasValue)
                return false;

            if (!second.HasValue)
                return true;

            return second.GetValueOrDefault() == first.GetValueOrDefault();
        }

        return false;
    }

    public override int GetHashCode()
    {
        // An absent rectangle hashes to 0, so the product is 0 whenever either bound is missing;
        // equal states still give equal hashes.
        return ViewBounds.GetHashCode() * ClipBounds.GetHashCode();
    }
}
