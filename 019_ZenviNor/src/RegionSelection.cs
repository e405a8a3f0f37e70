/*
 * Holds a bounding rectangle and an array of points as two independently settable values, with no
 * check that the points lie within the bounds.
 */
using ZenviNor;

internal sealed class RegionSelection : ShapeBase2
{
    private ZenviNor.Rectangle bounds;
    private Point[] points;
    public ZenviNor.Rectangle get_Bounds()
    {
        return bounds;
    }
    public void set_Bounds(ZenviNor.Rectangle value)
    {
        bounds = value;
    }
    public Point[] get_Points()
    {
        return points;
    }
    public void set_Points(Point[] value)
    {
        points = value;
    }
}
