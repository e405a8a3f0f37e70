/*
 * Stores three PointF corners, set by the constructor and replaceable one at a time. PointF is a
 * struct, so a getter returns a copy, and changing that copy leaves the stored corner unchanged.
 */
using System.Drawing;

internal sealed class TriangleGeometry : IPathSegment
{
    private PointF first;

    private PointF second;

    private PointF third;

    public TriangleGeometry(PointF firstPoint, PointF secondPoint, PointF thirdPoint)
    {
        this.SetFirstPoint(firstPoint);

        this.SetSecondPoint(secondPoint);

        this.SetThirdPoint(thirdPoint);
    }

    internal PointF GetFirstPoint()
    {
        return this.first;
    }

    internal void SetFirstPoint(PointF point)
    {
        this.first = point;
    }

    internal PointF GetSecondPoint()
    {
        return this.second;
    }

    internal void SetSecondPoint(PointF point)
    {
        this.second = point;
    }

    internal PointF GetThirdPoint()
    {
        return this.third;
    }

    internal void SetThirdPoint(PointF point)
    {
        this.third = point;
    }
}
