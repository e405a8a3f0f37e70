/*
 * Static 2D geometry helpers used across drawing code. They cover four-byte alignment, distances,
 * degree and radian conversion, bounding rectangles, midpoints and centroids. They also give
 * points on ellipses and arcs, whose start angle comes from the private AngleBetween overload.
 * GetBounds over polylines relies on BoundsAccumulator to hold the running extremes.
 */
using System;
using System.Collections.Generic;
using ZenviNor;

internal static partial class GeometryHelper2
{
    private sealed partial class BoundsAccumulator
    {
        /// <summary>
        /// GetBounds seeds these extremes from the first point and then hands each polyline to
        /// AddPoints.
        /// </summary>
        public int MinX;

        public int MaxX;

        public int MinY;

        public int MaxY;
    }

    /// <summary>
    /// Rounds up to the next multiple of 4. For 5: 4 - (5 &amp; 3) = 3, giving 8. For 8 the pad is
    /// 4, which is treated as no padding, so 8 is returned unchanged.
    /// </summary>
    public static uint AlignToFourBytes(uint value)
    {
        uint num = value;
        uint num2 = 4 - (value & 3);
        if (num2 != 4)
        {
            num += num2;
        }

        return num;
    }

    /// <summary>
    /// Euclidean distance, computed in double from the float coordinates.
    /// </summary>
    public static double Distance(PointF first, PointF second)
    {
        return Math.Sqrt(Math.Pow(first.X - second.X, 2.0) + Math.Pow(first.Y - second.Y, 2.0));
    }

    public static double ToRadians(double degrees)
    {
        // The constant is pi divided by 180.
        double num = 0.017453292519943295;
        double num2 = degrees;
        return num * num2;
    }

    public static double ToDegrees(double radians)
    {
        // The constant is 180 divided by pi.
        double num = 57.29577951308232;
        double num2 = radians;
        return num * num2;
    }

    /// <summary>
    /// Taking the min and max per axis makes the result independent of the order of the two
    /// corners.
    /// </summary>
    public static RectangleF GetBoundingRectangle(PointF first, PointF second)
    {
        float num = Math.Min(first.X, second.X);
        float num2 = Math.Min(first.Y, second.Y);
        float num3 = Math.Max(first.X, second.X);
        float num4 = Math.Max(first.Y, second.Y);
        return RectangleF.FromLeftTopRightBottom(num, num2, num3, num4);
    }

    public static Rectangle GetBoundingRectangle(Point first, Point second)
    {
        int num = Math.Min(first.X, second.X);
        int num2 = Math.Min(first.Y, second.Y);
        int num3 = Math.Max(first.X, second.X);
        int num4 = Math.Max(first.Y, second.Y);
        return Rectangle.FromLeftTopRightBottom(num, num2, num3, num4);
    }

    /// <summary>
    /// Integer division truncates toward zero. For example, X values 1 and 2 give 1, and -1 and -2
    /// give -1.
    /// </summary>
    public static Point Midpoint(Point first, Point second)
    {
        return new Point((first.X + second.X) / 2, (first.Y + second.Y) / 2);
    }

    public static PointF Midpoint(PointF first, PointF second)
    {
        return new PointF((first.X + second.X) / 2f, (first.Y + second.Y) / 2f);
    }

    public static Point RectangleCenter(Rectangle rectangle)
    {
        return new Point((rectangle.Left + rectangle.Right) / 2, (rectangle.Top + rectangle.Bottom) / 2);
    }

    public static PointF RectangleCenter(RectangleF rectangle)
    {
        float num = rectangle.Left + rectangle.Right;
        float num2 = rectangle.Top + rectangle.Bottom;
        return new PointF(num / 2f, num2 / 2f);
    }

    /// <summary>
    /// Arithmetic mean of all points. A null array throws, and an empty array returns PointF.Empty
    /// instead of dividing by zero.
    /// </summary>
    public static PointF Centroid(PointF[] points)
    {
        if (points == null)
        {
            throw new ArgumentNullException(ResourceStrings2.GetString(-923748839));
        }

        if (points.Length != 0)
        {
            float num = 0f;
            float num2 = 0f;
            PointF[] array = points;
            foreach (PointF pointF in array)
            {
                num += pointF.X;
                num2 += pointF.Y;
            }

            return new PointF(num / points.Length, num2 / points.Length);
        }

        return PointF.Empty;
    }

    /// <summary>
    /// Null or empty lists give Rectangle.Empty. The seed reads polylines[0][0], so an empty first
    /// array throws IndexOutOfRangeException. A single point yields zero width and height.
    /// </summary>
    public static Rectangle GetBounds(List<Point[]> polylines)
    {
        BoundsAccumulator accumulator = new BoundsAccumulator();
        if (polylines == null || polylines.Count == 0)
        {
            return Rectangle.Empty;
        }

        accumulator.MinX = polylines[0][0].X;
        accumulator.MinY = polylines[0][0].Y;
        accumulator.MaxX = accumulator.MinX;
        accumulator.MaxY = accumulator.MinY;
        polylines.ForEach(accumulator.AddPoints);
        return new Rectangle(accumulator.MinX, accumulator.MinY, accumulator.MaxX - accumulator.MinX, accumulator.MaxY - accumulator.MinY);
    }

    /// <summary>
    /// Bounds are taken from the same array after TransformPoints, so the result reflects whatever
    /// TransformPoints wrote into it. Only a null matrix is checked here.
    /// </summary>
    public static RectangleF TransformAndGetBounds(PointF[] points, AffineMatrix7 matrix)
    {
        if (matrix == null)
        {
            throw new ArgumentNullException(ResourceStrings2.GetString(-923748365));
        }

        matrix.TransformPoints(points);
        return GetBounds(points);
    }

    /// <summary>
    /// Empty rectangles are skipped, and the first non-empty one seeds the union. An array with no
    /// non-empty entries returns RectangleF.Empty.
    /// </summary>
    public static RectangleF UnionBounds(RectangleF[] rectangles)
    {
        if (rectangles == null)
        {
            throw new ArgumentNullException(ResourceStrings2.GetString(-923748403));
        }

        RectangleF empty = RectangleF.Empty;
        RectangleF[] array = rectangles;
        foreach (RectangleF rectangleF in array)
        {
            if (!rectangleF.IsEmpty)
            {
                if (empty.IsEmpty)
                {
                    empty = rectangleF;
                    continue;
                }

                empty = RectangleF.Union(rectangleF, empty);
            }
        }

        return empty;
    }

    /// <summary>
    /// The point is the bounds' center plus cosine and sine scaled by the half-width and
    /// half-height. 0 degrees gives the middle of the right edge. 90 degrees gives Top + Height,
    /// because Y grows with the sine.
    /// </summary>
    public static PointF PointOnEllipse(RectangleF bounds, double degrees)
    {
        double num = (double)(bounds.Width / 2f);
        double num2 = (double)(bounds.Height / 2f);
        double num3 = ToRadians(degrees);
        return new PointF((float)(Math.Cos(num3) * num) + bounds.Left + bounds.Width / 2f, (float)(Math.Sin(num3) * num2) + bounds.Top + bounds.Height / 2f);
    }

    /// <summary>
    /// Returns 0 when first lies directly to the right of origin on the same Y, or when either
    /// distance is zero. Otherwise it takes asin(dy/d) and mirrors it to pi minus that angle when
    /// first is left of origin. For example, origin (0,0) and first (-1,0) give pi. second only
    /// affects the zero-distance check.
    /// </summary>
    public static double AngleBetween(PointF origin, PointF first, PointF second)
    {
        double num = 0.0;
        if (!(origin.X < first.X) || !(origin.Y == first.Y))
        {
            double num2 = Distance(origin, first);
            double num3 = Distance(origin, second);
            if (num2 > 0.0 && num3 > 0.0)
            {
                num = Math.Asin((first.Y - origin.Y) / num2);
                if (first.X < origin.X)
                {
                    num = Math.PI - num;
                }
            }
        }

        return num;
    }

    /// <summary>
    /// The semi-axes are half the distances from origin to first and to second, and the center is
    /// the midpoint of first and second. The degrees are added to the start angle from
    /// AngleBetween.
    /// </summary>
    public static PointF PointOnArc(PointF origin, PointF first, PointF second, double degrees)
    {
        double num = Distance(origin, first);
        double num2 = Distance(origin, second);
        double num4 = num / 2.0;
        double num5 = num2 / 2.0;
        double num6 = AngleBetween(origin, first, num, num2);
        double num3 = ToRadians(degrees) + num6;
        PointF pointF = Midpoint(second, first);
        return new PointF((float)(Math.Cos(num3) * num4 + (double)pointF.X), (float)(Math.Sin(num3) * num5 + (double)pointF.Y));
    }

    /// <summary>
    /// Same rule as the public AngleBetween, but it takes the precomputed distances so PointOnArc
    /// does not compute them twice.
    /// </summary>
    private static double AngleBetween(PointF origin, PointF first, double firstDistance, double secondDistance)
    {
        double num = 0.0;
        if (!(origin.X < first.X) || !(origin.Y == first.Y))
        {
            if (firstDistance > 0.0 && secondDistance > 0.0)
            {
                num = Math.Asin((first.Y - origin.Y) / firstDistance);
                if (first.X < origin.X)
                {
                    num = Math.PI - num;
                }
            }
        }

        return num;
    }
}
