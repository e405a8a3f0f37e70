/*
 * A fixed line segment. Its start and end points are set once in the constructor and returned
 * unchanged by the overrides.
 */
using ZenviNor;

internal class LineSegmentShape : LinePoints
{
    private readonly PointF start;

    private readonly PointF end;

    public LineSegmentShape(PointF start, PointF end)
    {
        this.start = start;
        this.end = end;
    }

    public override PointF StartPoint()
    {
        return start;
    }

    public override PointF EndPoint()
    {
        return end;
    }
}
