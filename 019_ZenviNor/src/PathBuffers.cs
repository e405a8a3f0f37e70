/// <summary>
/// Preallocates parallel path arrays sized by the capacity, one slot per point for points, start
/// handles, lengths, angles and widths. ControlHandles gets three slots per point. The cursor
/// starts at zero.
/// </summary>
internal sealed class PathBuffers
{
    public int Capacity;
    public PathPoint[] Points;
    public Point2D4[] StartHandles;
    public Point2D4[] ControlHandles;
    public double[] Lengths;
    public double[] Angles;
    public double[] Widths;
    public int cursor;

    public PathBuffers(int capacity)
    {
        Capacity = capacity;
        Points = new PathPoint[Capacity];
        StartHandles = new Point2D4[Capacity];
        Lengths = new double[Capacity];
        Angles = new double[Capacity];
        Widths = new double[Capacity];
        ControlHandles = new Point2D4[Capacity * 3];
    }
}
