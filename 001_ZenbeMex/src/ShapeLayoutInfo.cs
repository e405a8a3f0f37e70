/*
 * Pairs a fixed layout-info reference with a mutable rotated-shape bounding rectangle, which stays
 * a default all-zero RectangleF until setBoundsOfRotatedShape is called.
 */
using System.Drawing;

internal sealed class ShapeLayoutInfo
{
    public ShapeLayoutInfo(ILayoutInfo layoutInfo)
    {
        this.layoutInfo = layoutInfo;
    }

    public ILayoutInfo getLayoutInfo()
    {
        return layoutInfo;
    }

    public RectangleF getBoundsOfRotatedShape()
    {
        return boundsOfRotatedShape;
    }

    public void setBoundsOfRotatedShape(RectangleF value)
    {
        boundsOfRotatedShape = value;
    }

    private readonly ILayoutInfo layoutInfo;

    private RectangleF boundsOfRotatedShape;
}
