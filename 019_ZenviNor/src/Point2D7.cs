/// <summary>
/// Integer point with a cross-product operator.
/// </summary>
internal struct Point2D7
{
    public int X;
    public int Y;

    public Point2D7(int x, int y)
    {
        X = x;
        Y = y;
    }

    /// <summary>
    /// Returns the cross product of the two points.
    /// </summary>
    public static int operator *(Point2D7 a, Point2D7 b)
    {
        // Positive when b lies counter-clockwise from a, zero when they are collinear. Example:
        // (1,0)*(0,1) is 1. Large inputs can overflow int.
        return a.X * b.Y - a.Y * b.X;
    }
}
