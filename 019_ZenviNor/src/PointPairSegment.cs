/// <summary>
/// Line segment whose base holds the start and end points while two extra inner points are kept
/// here; StartPoint2 and EndPoint return those inner points, not the base ends.
/// </summary>
internal sealed class PointPairSegment : LineSegmentShape
{
    private readonly ZenviNor.PointF innerStart;
    private readonly ZenviNor.PointF innerEnd;

    public PointPairSegment(ZenviNor.PointF start, ZenviNor.PointF innerStart, ZenviNor.PointF innerEnd, ZenviNor.PointF end)
        : base(start, end)
    {
        this.innerStart = innerStart;
        this.innerEnd = innerEnd;
    }

    public ZenviNor.PointF StartPoint2()
    {
        return innerStart;
    }

    public ZenviNor.PointF EndPoint()
    {
        return innerEnd;
    }
}
