/*
 * Describes one rectangular box by its four border lines, three edge lists and a bounding
 * rectangle. The constructor widens the bounds vertically by half the width of visible top and
 * bottom borders. For each border that is null, it adds a transparent placeholder edge to the main
 * edge list at the unwidened bounds. IsCloseTo then compares the widened bounds of two boxes
 * within a margin.
 */
using System.Drawing;

/// <summary>Holds the four border lines of a box, its edge lists and its bounds.</summary>
internal sealed class ShapeLayout5
{
    internal ShapeLayout5(EntryNodeValue left, EntryNodeValue top, EntryNodeValue right, EntryNodeValue bottom, System.Drawing.RectangleF bounds, EdgeList auxEdgesA,
        EdgeList auxEdgesB, EdgeList edges, float tolerance = float.NaN)
    {
        m_left = left;
        m_top = top;
        m_right = right;
        m_bottom = bottom;
        m_auxEdgesA = auxEdgesA;
        m_auxEdgesB = auxEdgesB;
        m_edges = edges;
        m_tolerance = tolerance;

        // Only the top and bottom borders widen the bounds. For example, bounds from 10 to 50 with
        // a top border whose emhe() is 2 and a bottom border whose emhe() is 4 become 9 to 52.
        m_bounds = RectangleF.FromLTRB(bounds.Left, bounds.Top - GetHalfWidth(top),
            bounds.Right, bounds.Bottom + GetHalfWidth(bottom));

        // Placeholders use the original bounds, not m_bounds, with EdgeSide2 0 for left and right
        // and 1 for top and bottom. The edges list must be non-null whenever any border is null,
        // since Edges() returns it directly.
        if (left == null)
            Edges().Add(EntryNodeValue.emhb(bounds.Left, bounds.Top, bounds.Bottom, 0, (EdgeSide2)0, Color.Transparent));
        if (top == null)
            Edges().Add(EntryNodeValue.emhb(bounds.Top, bounds.Left, bounds.Right, 0, (EdgeSide2)1, Color.Transparent));
        if (right == null)
            Edges().Add(EntryNodeValue.emhb(bounds.Right, bounds.Top, bounds.Bottom, 0, (EdgeSide2)0, Color.Transparent));
        if (bottom == null)
            Edges().Add(EntryNodeValue.emhb(bounds.Bottom, bounds.Left, bounds.Right, 0, (EdgeSide2)1, Color.Transparent));
    }

    /// <summary>Top border.</summary>
    internal EntryNodeValue TopLine()
    {
        return m_top;
    }

    /// <summary>Bottom border.</summary>
    internal EntryNodeValue BottomLine()
    {
        return m_bottom;
    }

    /// <summary>Left border.</summary>
    internal EntryNodeValue LeftLine()
    {
        return m_left;
    }

    /// <summary>Right border.</summary>
    internal EntryNodeValue RightLine()
    {
        return m_right;
    }

    internal EdgeList Edges()
    {
        return m_edges;
    }

    internal EdgeList AuxEdgesA()
    {
        return m_auxEdgesA;
    }

    internal EdgeList AuxEdgesB()
    {
        return m_auxEdgesB;
    }

    internal System.Drawing.RectangleF Bounds()
    {
        return m_bounds;
    }

    internal float Tolerance()
    {
        return m_tolerance;
    }

    internal bool IsCloseTo(ShapeLayout5 otherBorder, float er)
    {
        System.Drawing.RectangleF otherBounds = otherBorder.Bounds();
        System.Drawing.RectangleF ourBounds = Bounds();

        // True only when the other box sticks out past ours by more than er on some side, yet
        // still covers ours within er on every side. For example, with ours 0 to 10 square, er 1
        // and the other's left edge at -2, the outer test passes and the inner holds, so the
        // result is true; identical bounds return false.
        if (otherBounds.Left < ourBounds.Left - er
           || otherBounds.Right > ourBounds.Right + er
           || otherBounds.Top < ourBounds.Top - er
           || otherBounds.Bottom > ourBounds.Bottom + er)
        {
            if (otherBounds.Left <= ourBounds.Left + er && otherBounds.Right >= ourBounds.Right - er &&
                otherBounds.Top <= ourBounds.Top + er && otherBounds.Bottom >= ourBounds.Bottom - er)
                return true;
        }

        return false;
    }

    private static float GetHalfWidth(EntryNodeValue border)
    {
        // Missing borders, and borders whose emhi() value is empty or has alpha 0, add no
        // widening.
        if (border == null || border.emhi().IsEmpty || border.emhi().A == 0)
            return 0;
        return (border.emhe()/2);
    }

    private readonly EntryNodeValue m_top;
    private readonly EntryNodeValue m_left;
    private readonly EntryNodeValue m_right;
    private readonly EntryNodeValue m_bottom;
    private readonly EdgeList m_edges;
    private readonly EdgeList m_auxEdgesA;
    private readonly EdgeList m_auxEdgesB;
    private readonly System.Drawing.RectangleF m_bounds;
    private readonly float m_tolerance;
}
