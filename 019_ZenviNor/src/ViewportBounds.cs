/*
 * Stores a bounding rectangle and a point array, returning the same array reference that was set.
 */
using ZenviNor;

sealed class ViewportBounds : ShapeBase2
{
    Rectangle bounds;
    Point[] points;
    public Rectangle GetBounds() { return bounds; }
    public void SetBounds(Rectangle value) { bounds = value; }
    public Point[] GetPoints() { return points; }
    public void SetPoints(Point[] value) { points = value; }
}
