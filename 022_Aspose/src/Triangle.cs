/*
 * A mutable value type holding three PointF values with plain getters and setters. Copies are
 * independent, and a default instance has all three points at the origin.
 */
using System.Drawing;

internal struct Triangle
{
    private PointF first;
    private PointF second;
    private PointF third;

    public PointF GetFirst()
    {
        return first;
    }

    public void SetFirst(PointF a)
    {
        first = a;
    }

    public PointF GetSecond()
    {
        return second;
    }

    public void SetSecond(PointF a)
    {
        second = a;
    }

    public PointF GetThird()
    {
        return third;
    }

    public void SetThird(PointF a)
    {
        third = a;
    }
}
