/*
 * Provides static numeric and geometric helpers: rounding up to an alignment or a power of two,
 * clamping for four number types, distance and angle conversion, midpoints, bounding rectangles
 * and points on an ellipse. The two PointOnCurve methods share the angle rule of AngleBetween and
 * the degree conversion. The bounds methods build on point-array GetBounds overloads.
 */
using System;
using System.Collections.Generic;
using SelneNo;

internal static partial class GeometryMath {
    /// <summary>
    /// Rounds up to the next multiple of alignment: 10 with alignment 4 becomes 13, then 13 - 1 =
    /// 12, while 8 stays 8. An alignment of zero makes the modulo throw.
    /// </summary>
    public static long AlignUp(long value, long alignment) {
        value += alignment - 1L;
        return value - value % alignment;
    }
    /// <summary>
    /// The comparisons are negated so that a NaN value fails both tests and comes back unchanged
    /// instead of being clamped.
    /// </summary>
    public static double Clamp(double value, double min, double max) {
        if (!(value < min)) {
            if (!(value > max)) {
                return value;
            }
            return max;
        }
        return min;
    }
    public static long Clamp(long value, long min, long max) {
        if (value >= min) {
            if (value <= max) {
                return value;
            }
            return max;
        }
        return min;
    }
    public static float Clamp(float value, float min, float max) {
        if (!(value < min)) {
            if (!(value > max)) {
                return value;
            }
            return max;
        }
        return min;
    }
    public static int Clamp(int value, int min, int max) {
        if (value >= min) {
            if (value <= max) {
                return value;
            }
            return max;
        }
        return min;
    }
    /// <summary>
    /// Spreads the highest set bit of value - 1 into every lower bit, then adds one: 5 becomes 4,
    /// then 7, then 8. An exact power such as 8 stays 8, and an input of 0 comes back as 0.
    /// </summary>
    public static int NextPowerOfTwo(int value) {
        value--;
        value |= value >> 1;
        value |= value >> 2;
        value |= value >> 4;
        value |= value >> 8;
        value |= value >> 16;
        value++;
        return value;
    }
    /// <summary>
    /// Pads to a multiple of four: 5 has remainder 1, so the padding is 3 and the result is 8. For
    /// 8 the padding works out to 4 and is skipped.
    /// </summary>
    public static ulong RoundUpToFourBytes(ulong value) {
        ulong result = value;
        ulong padding = 4uL - (value & 3uL);
        if (padding != 4uL) {
            result += padding;
        }
        return result;
    }
    public static double Distance(PointF first, PointF second) {
        return Math.Sqrt(Math.Pow(first.X - second.X, 2.0) + Math.Pow(first.Y - second.Y, 2.0));
    }
    public static double DegreesToRadians(double degrees) {
        return 0.017453292519943295 * degrees;
    }
    public static double RadiansToDegrees(double radians) {
        return 57.29577951308232 * radians;
    }
    /// <summary>
    /// Takes the smaller and larger value on each axis, so any two opposite corners, in either
    /// order, give the same rectangle.
    /// </summary>
    public static RectangleF ToRectangleF(PointF first, PointF second) {
        float left = Math.Min(first.X, second.X);
        float top = Math.Min(first.Y, second.Y);
        float right = Math.Max(first.X, second.X);
        float bottom = Math.Max(first.Y, second.Y);
        return RectangleF.FromLeftTopRightBottom(left, top, right, bottom);
    }
    public static Rectangle ToRectangle(Point first, Point second) {
        int left = Math.Min(first.X, second.X);
        int top = Math.Min(first.Y, second.Y);
        int right = Math.Max(first.X, second.X);
        int bottom = Math.Max(first.Y, second.Y);
        return Rectangle.FromLeftTopRightBottom(left, top, right, bottom);
    }
    /// <summary>
    /// Integer division truncates, so the midpoint of x = 1 and x = 2 is 1.
    /// </summary>
    public static Point Midpoint(Point first, Point second) {
        return new Point((first.X + second.X) / 2, (first.Y + second.Y) / 2);
    }
    public static PointF Midpoint(PointF first, PointF second) {
        return new PointF((first.X + second.X) / 2f, (first.Y + second.Y) / 2f);
    }
    public static Point Midpoint(Rectangle rectangle) {
        return new Point((rectangle.Left + rectangle.Right) / 2, (rectangle.Top + rectangle.Bottom) / 2);
    }
    public static PointF Midpoint(RectangleF rectangle) {
        return new PointF((rectangle.Left + rectangle.Right) / 2f, (rectangle.Top + rectangle.Bottom) / 2f);
    }
    /// <summary>
    /// Returns the arithmetic mean of the points, or PointF.Empty for an empty array.
    /// </summary>
    public static PointF Centroid(PointF[] points) {
        if (points == null) {
            throw new ArgumentNullException(StringTable.GetString(1522790918));
        }
        if (points.Length != 0) {
            float sumX = 0f;
            float sumY = 0f;
            foreach (PointF point in points) {
                sumX += point.X;
                sumY += point.Y;
            }
            return new PointF(sumX / points.Length, sumY / points.Length);
        }
        return PointF.Empty;
    }
    public static Rectangle GetBounds(IList<Point[]> polygons) {
        if (polygons == null || polygons.Count == 0) {
            return Rectangle.Empty;
        }
        Point first = polygons[0][0];
        Rectangle bounds = new Rectangle(first.X, first.Y, 0, 0);
        foreach (Point[] polygon in polygons) {
            Rectangle polygonBounds = GetBounds(polygon);
            bounds = Rectangle.Union(bounds, polygonBounds);
        }
        return bounds;
    }
    /// <summary>
    /// The points are run through the matrix first, and the result is measured by the point-array
    /// overload.
    /// </summary>
    public static RectangleF GetBounds(PointF[] points, Matrix matrix) {
        if (matrix == null) {
            throw new ArgumentNullException(StringTable.GetString(1522791164));
        }
        matrix.TransformPoints(points);
        return GetBounds(points);
    }
    /// <summary>
    /// Empty rectangles are skipped; if no rectangle is non-empty, the result stays
    /// RectangleF.Empty.
    /// </summary>
    public static RectangleF GetBounds(IEnumerable<RectangleF> rectangles) {
        if (rectangles == null) {
            throw new ArgumentNullException(StringTable.GetString(1522791146));
        }
        RectangleF bounds = RectangleF.Empty;
        foreach (RectangleF rectangle in rectangles) {
            if (!rectangle.IsEmpty) {
                if (bounds.IsEmpty) {
                    bounds = rectangle;
                } else {
                    bounds = RectangleF.Union(rectangle, bounds);
                }
            }
        }
        return bounds;
    }
    /// <summary>
    /// Treats the rectangle as the bounds of an ellipse and returns the point at the given angle in
    /// degrees from its centre, measured from the +X axis toward +Y. For a 10 by 4 rectangle at the
    /// origin, 90 degrees gives about (5, 4).
    /// </summary>
    public static PointF PointOnCurve(RectangleF rectangle, double angle) {
        double radiusX = rectangle.Width / 2.0;
        double radiusY = rectangle.Height / 2.0;
        double radians = DegreesToRadians(angle);
        return new PointF((float)(Math.Cos(radians) * radiusX) + rectangle.Left + rectangle.Width / 2f, (float)(Math.Sin(radians) * radiusY) + rectangle.Top + rectangle.Height / 2f);
    }
    /// <summary>
    /// Returns the direction of first as seen from origin, in radians. Asin of the vertical offset
    /// gives a value in -π/2..π/2, which is mirrored to π minus itself when first lies left of
    /// origin. The result stays 0 when first is directly right of origin on the same line, or when
    /// either distance is zero.
    /// </summary>
    public static double AngleBetween(PointF origin, PointF first, PointF second) {
        double angle = 0.0;
        if (!(origin.X < first.X) || origin.Y != first.Y) {
            double firstDistance = Distance(origin, first);
            double secondDistance = Distance(origin, second);
            if (firstDistance > 0.0 && secondDistance > 0.0) {
                angle = Math.Asin((first.Y - origin.Y) / firstDistance);
                if (first.X < origin.X) {
                    angle = 3.141592653589793 - angle;
                }
            }
        }
        return angle;
    }
    /// <summary>
    /// Uses half the distances to first and to second as the two radii and centres the ellipse on
    /// the midpoint of second and first. The direction of first from origin is added to the angle
    /// before cos and sin are taken.
    /// </summary>
    public static PointF PointOnCurve(PointF origin, PointF first, PointF second, double angle) {
        double firstDistance = Distance(origin, first);
        double secondDistance = Distance(origin, second);
        double radians;
        double radiusX = firstDistance / 2.0;
        double radiusY = secondDistance / 2.0;
        double rotation = AngleBetween(origin, first, firstDistance, secondDistance);
        radians = DegreesToRadians(angle) + rotation;
        PointF center = Midpoint(second, first);
        return new PointF((float)(Math.Cos(radians) * radiusX + center.X), (float)(Math.Sin(radians) * radiusY + center.Y));
    }
    /// <summary>
    /// Applies the same rule as the public AngleBetween, but takes distances the caller has already
    /// computed, so PointOnCurve does not measure them twice.
    /// </summary>
    private static double AngleBetween(PointF origin, PointF first, double firstDistance, double secondDistance) {
        double angle = 0.0;
        if (!(origin.X < first.X) || origin.Y != first.Y) {
            if (firstDistance > 0.0 && secondDistance > 0.0) {
                angle = Math.Asin((first.Y - origin.Y) / firstDistance);
                if (first.X < origin.X) {
                    angle = 3.141592653589793 - angle;
                }
            }
        }
        return angle;
    }
}
