/*
 * Shape holding a bounding rectangle and a point array. The setters store the given values as they
 * are and do not check the points against the bounds.
 */
using ZenviNor;

internal sealed class PolygonRegion : ShapeBase2
{
    private Rectangle bounds;
    private Point[] points;

    public Rectangle GetBounds()
    {
        return bounds;
    }

    public void SetBounds(Rectangle value)
    {
        bounds = value;
    }

    public Point[] GetPoints()
    {
        return points;
    }

    public void SetPoints(Point[] value)
    {
        points = value;
    }
}
