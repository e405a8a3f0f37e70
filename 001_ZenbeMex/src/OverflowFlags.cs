/*
 * Records whether a position goes past a horizontal and a vertical limit. The tests are strict, so
 * a coordinate equal to its limit is not flagged. FromRectangles skips a FlaggedValue whose
 * IsMarked is true. Merge ORs the flags, so a flag once set stays set.
 */
using System.Drawing;

internal sealed class OverflowFlags
{
    private bool xExceeds, yExceeds;


    internal OverflowFlags() : this(false, false)
    {
    }

    internal OverflowFlags(bool xExceeds, bool yExceeds)
    {
        this.xExceeds = xExceeds;
        this.yExceeds = yExceeds;
    }

    internal void Merge(OverflowFlags other)
    {
        this.xExceeds |= other.GetXExceeds();
        this.yExceeds |= other.GetYExceeds();
    }

    internal bool GetXExceeds()
    {
        return this.xExceeds;
    }

    internal bool GetYExceeds()
    {
        return this.yExceeds;
    }

    internal static OverflowFlags FromPoint(PointF point, int maxX, int maxY)
    {
        // Example: point (10, 5) with limits 10 and 4 gives x false and y true.
        return new OverflowFlags(point.X > maxX, point.Y > maxY);
    }

    internal static OverflowFlags FromRectangles(FlaggedValue horizontal, FlaggedValue vertical, int maxX, int maxY)
    {
        bool exceedsX = !horizontal.IsMarked() && horizontal.Level() > maxX, exceedsY = !vertical.IsMarked() && vertical.Level() > maxY;
        return new OverflowFlags(exceedsX, exceedsY);
    }
}
