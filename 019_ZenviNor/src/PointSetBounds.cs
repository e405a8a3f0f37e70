/*
 * Holds a mutable left and top position, a width, a point array and a count. The array is stored
 * as given, and the count is kept apart from its length with no check tying them.
 */
using ZenviNor;

internal sealed class PointSetBounds : ShallowCopyable
{
    private int left;
    private int top;
    private int width;
    private Point[] points;
    private int count;

    public int Left()
    {
        return left;
    }

    public void Left(int value)
    {
        left = value;
    }

    public int Top()
    {
        return top;
    }

    public void Top(int value)
    {
        top = value;
    }

    public int Width()
    {
        return width;
    }

    public void Width(int value)
    {
        width = value;
    }

    public Point[] Points()
    {
        return points;
    }

    public void Points(Point[] value)
    {
        points = value;
    }

    public int Count()
    {
        return count;
    }

    public void Count(int value)
    {
        count = value;
    }
}
