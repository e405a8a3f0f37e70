/*
 * LastChildNavigator seeds its base with one less than the first key's offset and keeps the
 * composite key. ZoomModeLookup holds names for the values 1 and 2. GeometryHelper computes a
 * rotated size, rotates a point about a center, and takes the maximum or minimum X or Y over four
 * points.
 */
using System;
using System.Collections.Generic;

internal sealed class LastChildNavigator : EntropySource
{
    private readonly CompositeKey2 key;
    /// <summary>
    /// For example, a first key at offset 10 passes 9 to the base.
    /// </summary>
    public LastChildNavigator(RandomSource2 source, CompositeKey2 key) : base(source, key.GetFirstKey().GetOffset() - 1)
    {
        this.key = key;
    }
    public CompositeKey2 GetParentNode()
    {
        return this.key;
    }
}
internal sealed class ZoomModeLookup : EnumValueInterpreter3<int>
{
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private static readonly Dictionary<int, string> Names = new Dictionary<int, string>
    {
        [1] = "Fixed",
        [2] = "Zoom"
    };
}
internal class GeometryHelper
{
    /// <summary>
    /// Sums the absolute projections of both sides onto each axis. For example, if ToRadians yields
    /// π/2, a width of 4 and a height of 2 give (2, 4).
    /// </summary>
    public static DoublePoint GetRotatedSize(double width, double height, double angle)
    {
        double num = MathHelpers2.ToRadians(angle);
        return new DoublePoint(Math.Abs(width * Math.Cos(num)) + Math.Abs(height * Math.Sin(num)), Math.Abs(width * Math.Sin(num)) + Math.Abs(height * Math.Cos(num)));
    }
    protected static DoublePoint2 RotatePoint(DoublePoint2 point, DoublePoint2 center, double angle)
    {
        double num = MathHelpers2.ToRadians(angle);
        // The point is shifted so the center is the origin, rotated with the standard cos/sin
        // matrix, and shifted back.
        DoublePoint2 offset = new DoublePoint2(point.GetX() - center.GetX(), point.GetY() - center.GetY());
        return new DoublePoint2(offset.GetX() * Math.Cos(num) - offset.GetY() * Math.Sin(num) + center.GetX(), offset.GetX() * Math.Sin(num) + offset.GetY() * Math.Cos(num) + center.GetY());
    }
    /// <summary>
    /// Reads exactly indices 0 to 3, so a shorter array throws IndexOutOfRangeException and any
    /// further points are ignored. Returns the largest X.
    /// </summary>
    protected static double ComputeHorizontalSpanA(DoublePoint2[] points)
    {
        double[] values = new double[4];
        values[0] = points[0].GetX();
        values[1] = points[1].GetX();
        values[2] = points[2].GetX();
        values[3] = points[3].GetX();
        return MathHelpers2.Max(values);
    }
    protected static double ComputeHorizontalSpanB(DoublePoint2[] points)
    {
        double[] values = new double[4];
        values[0] = points[0].GetX();
        values[1] = points[1].GetX();
        values[2] = points[2].GetX();
        values[3] = points[3].GetX();
        return MathHelpers2.Min(values);
    }
    protected static double ComputeVerticalSpanA(DoublePoint2[] points)
    {
        double[] values = new double[4];
        values[0] = points[0].GetY();
        values[1] = points[1].GetY();
        values[2] = points[2].GetY();
        values[3] = points[3].GetY();
        return MathHelpers2.Max(values);
    }
    protected static double ComputeVerticalSpanB(DoublePoint2[] points)
    {
        double[] values = new double[4];
        values[0] = points[0].GetY();
        values[1] = points[1].GetY();
        values[2] = points[2].GetY();
        values[3] = points[3].GetY();
        return MathHelpers2.Min(values);
    }
}
