using System;
using System.Runtime.CompilerServices;
using SelneNo;

/// <summary>
/// Helper math methods.
/// </summary>
internal static partial class GeometryHelper3
{
    /// <summary>
    /// Rounds a value up to the nearest multiple of <paramref name="alignment"/>.
    /// </summary>
    public static long AlignUp(long value, long alignment)
    {
        // Adding alignment - 1 and then dropping the remainder rounds up. For example, 10 with
        // alignment 4 gives 13 - 1 = 12. An alignment of 0 throws DivideByZeroException.
        value += alignment - 1L;
        return value - value % alignment;
    }

    /// <summary>
    /// Clamps to the double range.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static double Clamp(double value, double min, double max)
    {
        // NaN fails both comparisons and is returned unchanged.
        if (value < min)
        {
            return min;
        }

        if (value > max)
        {
            return max;
        }

        return value;
    }

    /// <summary>
    /// Clamps to the long range.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static long Clamp(long value, long min, long max)
    {
        if (value < min)
        {
            return min;
        }

        if (value > max)
        {
            return max;
        }

        return value;
    }

    /// <summary>
    /// Clamps to the float range.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static float Clamp(float value, float min, float max)
    {
        if (value < min)
        {
            return min;
        }

        if (value > max)
        {
            return max;
        }

        return value;
    }

    /// <summary>
    /// Clamps to the int range.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static int Clamp(int value, int min, int max)
    {
        if (value < min)
        {
            return min;
        }

        if (value > max)
        {
            return max;
        }

        return value;
    }

    /// <summary>
    /// Returns the next power of two for <paramref name="x"/>.
    /// </summary>
    public static int NextPowerOfTwo(int x)
    {
        // Decrementing first makes an exact power map to itself: 8 becomes 7, fills to 7, then
        // returns 8. An input of 5 fills 4 to 7 and gives 8. An input of 0 gives 0, and inputs
        // above 2^30 have no int result.
        x--;
        x |= x >> 1;
        x |= x >> 2;
        x |= x >> 4;
        x |= x >> 8;
        x |= x >> 16;
        x++;
        return x;
    }

    /// <summary>
    /// Rounds a value up to the multiple of four bytes.
    /// </summary>
    public static ulong AlignToFourBytes(ulong value)
    {
        ulong result = value;
        // delta is 4 only when value is already aligned. For example, 5 gives delta 3 and returns
        // 8, while 8 stays 8.
        ulong delta = 4UL - (value & 3UL);
        if (delta != 4UL)
        {
            result += delta;
        }

        return result;
    }

    /// <summary>
    /// Calculates the distance between two points.
    /// </summary>
    public static double Distance(PointF p1, PointF p2)
    {
        return System.Math.Sqrt(System.Math.Pow(p1.X - p2.X, 2) + System.Math.Pow(p1.Y - p2.Y, 2));
    }

    /// <summary>
    /// Converts an angle from degrees to radians.
    /// </summary>
    public static double ToRadians(double degrees)
    {
        // The factor is pi / 180, so 180 degrees gives pi.
        double toRad = 0.017453292519943295;
        double value = degrees;
        return toRad * value;
    }

    /// <summary>
    /// Converts an angle from radians to degrees.
    /// </summary>
    public static double ToDegrees(double radians)
    {
        double toDeg = 57.29577951308232;
        double value = radians;
        return toDeg * value;
    }

    /// <summary>
    /// Returns a rectangle that encloses the points.
    /// </summary>
    public static RectangleF GetBounds(PointF p1, PointF p2)
    {
        float x1 = System.Math.Min(p1.X, p2.X);
        float y1 = System.Math.Min(p1.Y, p2.Y);
        float x2 = System.Math.Max(p1.X, p2.X);
        float y2 = System.Math.Max(p1.Y, p2.Y);
        RectangleF result = RectangleF.FromLeftTopRightBottom(x1, y1, x2, y2);
        return result;
    }

    /// <summary>
    /// Returns a rectangle that encloses the points.
    /// </summary>
    public static Rectangle GetBounds(Point p1, Point p2)
    {
        int x1 = System.Math.Min(p1.X, p2.X);
        int y1 = System.Math.Min(p1.Y, p2.Y);
        int x2 = System.Math.Max(p1.X, p2.X);
        int y2 = System.Math.Max(p1.Y, p2.Y);
        Rectangle result = Rectangle.FromLeftTopRightBottom(x1, y1, x2, y2);
        return result;
    }

    /// <summary>
    /// Returns the midpoint of two points.
    /// </summary>
    public static Point GetMidpoint(Point p1, Point p2)
    {
        return new Point((p1.X + p2.X) / 2, (p1.Y + p2.Y) / 2);
    }

    /// <summary>
    /// Returns the midpoint of two points.
    /// </summary>
    public static PointF GetMidpoint(PointF p1, PointF p2)
    {
        return new PointF((p1.X + p2.X) / 2, (p1.Y + p2.Y) / 2);
    }

    /// <summary>
    /// Returns the midpoint of the rectangle.
    /// </summary>
    public static Point GetCenter(Rectangle rectangle)
    {
        return new Point((rectangle.Left + rectangle.Right) / 2, (rectangle.Top + rectangle.Bottom) / 2);
    }

    /// <summary>
    /// Returns the midpoint of the rectangle.
    /// </summary>
    public static PointF GetCenter(RectangleF rectangle)
    {
        return new PointF((rectangle.Left + rectangle.Right) / 2, (rectangle.Top + rectangle.Bottom) / 2);
    }

    /// <summary>
    /// Gets the average of the points.
    /// </summary>
    public static PointF GetCentroid(PointF[] points)
    {
        if (points == null)
        {
            throw new System.ArgumentNullException(StringDecoder.DecodeString(312912717));
        }

        // An empty array returns PointF.Empty instead of the NaN that 0 / 0 would produce.
        if (points.Length == 0)
        {
            return PointF.Empty;
        }

        float sumX = 0f;
        float sumY = 0f;
        foreach (PointF p in points)
        {
            sumX += p.X;
            sumY += p.Y;
        }

        return new PointF(sumX / points.Length, sumY / points.Length);
    }

    /// <summary>
    /// Gets the bounds of point sets.
    /// </summary>
    public static Rectangle GetBoundingBox(System.Collections.Generic.IList<Point[]> points)
    {
        if (points == null || points.Count == 0)
        {
            return Rectangle.Empty;
        }

        // Seeding the box at the first point of the first set keeps the union from reaching the
        // origin. An empty first set throws here.
        Point first = points[0][0];
        Rectangle bounds = new Rectangle(first.X, first.Y, 0, 0);
        foreach (Point[] set in points)
        {
            Rectangle rect = GetBounds(set);
            bounds = Rectangle.Union(bounds, rect);
        }

        return bounds;
    }

    /// <summary>
    /// Gets the bounds of points after applying the matrix.
    /// </summary>
    public static RectangleF GetTransformedBounds(PointF[] points, Matrix matrix)
    {
        if (matrix == null)
        {
            throw new ArgumentNullException(StringDecoder.DecodeString(312912727));
        }

        matrix.TransformPoints(points);
        return GetBounds(points);
    }

    /// <summary>
    /// Gets the bounds of rectangles.
    /// </summary>
    public static RectangleF GetUnion(System.Collections.Generic.IEnumerable<RectangleF> rectangles)
    {
        if (rectangles == null)
        {
            throw new System.ArgumentNullException(StringDecoder.DecodeString(312912737));
        }

        RectangleF result = RectangleF.Empty;
        foreach (RectangleF rectangle in rectangles)
        {
            // Empty rectangles are skipped so they never stretch the union. If every rectangle is
            // empty, the result stays RectangleF.Empty.
            if (rectangle.IsEmpty)
            {
                continue;
            }

            if (result.IsEmpty)
            {
                result = rectangle;
                continue;
            }

            result = RectangleF.Union(rectangle, result);
        }

        return result;
    }

    /// <summary>
    /// Gets the point on an ellipse.
    /// </summary>
    public static PointF PointOnEllipse(RectangleF rectangle, double angle)
    {
        // angle is in degrees from the centre, and positive angles move toward larger y. For
        // example, rectangle (0, 0, 100, 50) at 90 gives (50, 50).
        double halfWidth = rectangle.Width / 2;
        double halfHeight = rectangle.Height / 2;
        double angleInRad = ToRadians(angle);
        return new PointF((float)(System.Math.Cos(angleInRad) * halfWidth) + rectangle.Left + (rectangle.Width / 2), (float)(System.Math.Sin(angleInRad) * halfHeight) + rectangle.Top + (rectangle.Height / 2));
    }

    /// <summary>
    /// Gets the angle between <paramref name="p1"/>, <paramref name="p2"/> and <paramref name="p3"/>.
    /// </summary>
    public static double GetAngle(PointF p1, PointF p2, PointF p3)
    {
        double result = 0;
        // A p2 lying straight to the right of p1 is angle 0.
        if (p1.X < p2.X && p1.Y == p2.Y)
        {
            return result;
        }

        double line = Distance(p1, p2);
        // p3 is only tested for a nonzero distance from p1; its direction does not affect the
        // result.
        double line1 = Distance(p1, p3);
        if (line > 0)
        {
            if (line1 > 0)
            {
                // The result is in radians. For example, p2 at (0, 10) from p1 at (0, 0) gives
                // asin(1) = pi/2.
                result = System.Math.Asin((p2.Y - p1.Y) / line);
                if (p2.X < p1.X)
                {
                    // Asin covers only -pi/2 to pi/2, so a p2 left of p1 is mirrored with pi -
                    // result to reach the other half-turn.
                    result = System.Math.PI - result;
                }
            }
        }

        return result;
    }

    /// <summary>
    /// Returns the point on the ellipsis arc.
    /// </summary>
    public static PointF PointOnArc(PointF p1, PointF p2, PointF p3, double angle)
    {
        // The centre is the midpoint of p2 and p3, and the half-axes are half the distances from
        // p1 to p2 and from p1 to p3.
        double hor = Distance(p1, p2);
        double ver = Distance(p1, p3);
        double half = hor / 2;
        double halfV = ver / 2;
        double startAngle = GetAngle(p1, p2, hor, ver);
        // angle is in degrees and is offset by the direction from p1 to p2.
        double angleInRad = ToRadians(angle) + startAngle;
        PointF midPoint = GetMidpoint(p3, p2);
        return new PointF((float)(System.Math.Cos(angleInRad) * half + midPoint.X), (float)(System.Math.Sin(angleInRad) * halfV + midPoint.Y));
    }

    /// <summary>
    /// This matches the public GetAngle but reuses the distances already computed in PointOnArc.
    /// </summary>
    private static double GetAngle(PointF p1, PointF p2, double hor, double ver)
    {
        double result = 0;
        if (p1.X < p2.X && p1.Y == p2.Y)
        {
            return result;
        }

        if (hor > 0 && ver > 0)
        {
            result = System.Math.Asin((p2.Y - p1.Y) / hor);
            if (p2.X < p1.X)
            {
                result = System.Math.PI - result;
            }
        }

        return result;
    }
}
