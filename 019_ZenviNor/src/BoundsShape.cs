/*
 * Holds a shape's bounding rectangle and point array. The setters keep the array reference as
 * given, so later changes to that array show through GetPoints.
 */
using ZenviNor;

internal sealed class BoundsShape : ShapeBase2
{
    private ZenviNor.Rectangle bounds;
    private ZenviNor.Point[] points;

    public Rectangle GetBounds()
    {
        var me = this;
        return me.bounds;
    }

    public void SetBounds(ZenviNor.Rectangle value)
    {
        bounds = value;
    }

    public Point[] GetPoints()
    {
        var me = this;
        return me.points;
    }

    public void SetPoints(ZenviNor.Point[] value)
    {
        points = value;
    }
}
