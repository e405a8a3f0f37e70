/*
 * Shape state that exposes bits 15, 14 and 11 through the base HasFlag and SetFlag, plus a point
 * count and a PointF array. The count and the array are set separately, and nothing here keeps the
 * count equal to the array length.
 */
using ZenviNor;
internal sealed class PointsState : ShapeBase3
{
    private int pointCount;

    private PointF[] points;

    public bool GetBit15()
    {
        return HasFlag(15);
    }

    public void SetBit15(bool value)
    {
        SetFlag(15, value);
    }

    public bool GetBit14()
    {
        return HasFlag(14);
    }

    public void SetBit14(bool value)
    {
        SetFlag(14, value);
    }

    public bool GetBit11()
    {
        return HasFlag(11);
    }

    public void SetBit11(bool value)
    {
        SetFlag(11, value);
    }

    public int GetPointCount()
    {
        return pointCount;
    }

    public void SetPointCount(int value)
    {
        pointCount = value;
    }

    public PointF[] GetPoints()
    {
        return points;
    }

    public void SetPoints(PointF[] value)
    {
        points = value;
    }
}
