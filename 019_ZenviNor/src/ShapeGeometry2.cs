/*
 * Holds a shape's bounding rectangle, its point array and its child values behind plain getters
 * and setters. The arrays are stored and returned by reference, and the children start out null.
 */
using ZenviNor;

internal sealed class ShapeGeometry2 : ShapeBase2
{
    private Rectangle bounds = default;
    private Point[] points = default;
    private OleValue[] children = null;
    public Rectangle GetBounds()
    {
        return this.bounds;
    }

    public void SetBounds(Rectangle value)
    {
        this.bounds = value;
    }

    public Point[] GetPoints()
    {
        return this.points;
    }

    public void SetPoints(Point[] value)
    {
        this.points = value;
    }

    public OleValue[] GetChildren()
    {
        return this.children;
    }

    public void SetChildren(OleValue[] value)
    {
        this.children = value;
    }
}
