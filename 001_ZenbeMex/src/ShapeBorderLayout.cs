/*
 * Holds a shape's four border segments, its fill, outline and edge item lists and a tolerance, and
 * derives an outer rectangle stretched vertically by half of each visible top and bottom border.
 * Each side given without a border gets a zero-width transparent placeholder appended to the given
 * edge-item list. IsBoundsMatch tests whether another layout's rectangle encloses this one and is
 * larger.
 */
using System;
using System.Drawing;

internal sealed class ShapeBorderLayout
{
    private readonly Segment3 mBottom;
    private readonly Segment3 mLeft;
    private readonly Segment3 mRight;
    private readonly Segment3 mTop;
    private readonly EdgeItemList mFillItems;
    private readonly EdgeItemList mOutlineItems;
    private readonly EdgeItemList mEdgeItems;
    private readonly RectangleF mBounds;
    /// <summary>
    /// Defaults to Single.NaN when omitted; it is only stored and returned by GetTolerance, as
    /// IsBoundsMatch takes its own tolerance.
    /// </summary>
    private readonly float mTolerance;

    internal ShapeBorderLayout(Segment3 left, Segment3 top, Segment3 right, Segment3 bottom, RectangleF bounds,
        EdgeItemList fillItems, EdgeItemList outlineItems, EdgeItemList edgeItems, float tolerance = Single.NaN)
    {
        mLeft = left;
        mTop = top;
        mRight = right;
        mBottom = bottom;
        mFillItems = fillItems;
        mOutlineItems = outlineItems;
        mEdgeItems = edgeItems;
        mTolerance = tolerance;

        // E.g. bounds top 100 and bottom 200, with a visible 2-wide top border and a 4-wide bottom
        // border, give top 99 and bottom 202; left and right are never widened.
        mBounds = RectangleF.FromLTRB(bounds.Left, bounds.Top - GetBorderWidthOrZero(top), bounds.Right,
            bounds.Bottom + GetBorderWidthOrZero(bottom));

        // Placeholders are built from the bounds argument, not the widened mBounds.
        if (left == null)
            GetEdgeItems().Add(Segment3.Create(bounds.Left, bounds.Top, bounds.Bottom, 0f, AxisKind3.Vertical, Color.Transparent));
        if (top == null)
            GetEdgeItems().Add(Segment3.Create(bounds.Top, bounds.Left, bounds.Right, 0f, AxisKind3.Horizontal, Color.Transparent));
        if (right == null)
            GetEdgeItems().Add(Segment3.Create(bounds.Right, bounds.Top, bounds.Bottom, 0f, AxisKind3.Vertical, Color.Transparent));
        if (bottom == null)
            GetEdgeItems().Add(Segment3.Create(bounds.Bottom, bounds.Left, bounds.Right, 0f, AxisKind3.Horizontal, Color.Transparent));
    }

    internal Segment3 GetTopEdge()
    {
        return mTop;
    }

    internal Segment3 GetBottomEdge()
    {
        return mBottom;
    }

    internal Segment3 GetLeftEdge()
    {
        return mLeft;
    }

    internal Segment3 GetRightEdge()
    {
        return mRight;
    }

    internal EdgeItemList GetEdgeItems()
    {
        return mEdgeItems;
    }

    internal EdgeItemList GetFillItems()
    {
        return mFillItems;
    }

    internal EdgeItemList GetOutlineItems()
    {
        return mOutlineItems;
    }

    internal RectangleF GetBounds()
    {
        return mBounds;
    }

    internal float GetTolerance()
    {
        return mTolerance;
    }

    internal bool IsBoundsMatch(ShapeBorderLayout neighbour, float tolerance)
    {
        RectangleF neighbourBounds = neighbour.GetBounds();
        // The outer test needs the neighbour to pass some side by more than tolerance, the inner
        // test needs it to cover every side within tolerance. E.g. this 0,0,10,10 and neighbour
        // -5,0,10,10 with tolerance 1 gives true; an identical neighbour gives false.
        if (neighbourBounds.Left < GetBounds().Left - tolerance ||
            neighbourBounds.Right > GetBounds().Right + tolerance ||
            neighbourBounds.Top < GetBounds().Top - tolerance ||
            neighbourBounds.Bottom > GetBounds().Bottom + tolerance)
        {
            if (neighbourBounds.Left <= GetBounds().Left + tolerance &&
                neighbourBounds.Right >= GetBounds().Right - tolerance &&
                neighbourBounds.Top <= GetBounds().Top + tolerance &&
                neighbourBounds.Bottom >= GetBounds().Bottom - tolerance)
            {
                return true;
            }
        }
        return false;
    }

    private static float GetBorderWidthOrZero(Segment3 border)
    {
        // Null borders, an empty color or alpha 0 count as zero; otherwise half the width, e.g.
        // width 3 gives 1.5.
        if (border == null || border.GetColor().IsEmpty || border.GetColor().A == 0)
            return 0.0f;
        else
            return border.GetWidth() / 2.0f;
    }
}
