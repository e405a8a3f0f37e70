/*
 * Mirrors a box horizontally across an area's width, keeping its top.
 */
using System.Drawing;

internal sealed class MirroredPointLayout : LayoutMetrics3
{
    public MirroredPointLayout() : base() { }

    public override PointF GetPosition(float left, float width, float top, SizeF area)
    {
        // For example, area width 100, left 10 and width 20 give x 70.
        return (new PointF(area.Width - left - width, top));
    }
}
