using System;
using System.Collections.Generic;
using System.Diagnostics;
#if NETCOREAPP
using System.Runtime.CompilerServices;
#endif

internal static partial class GeometryMath
{
    public static long RoundUpTo(long value, long powerOfTwoNumber)
    {
        value += powerOfTwoNumber - 1;
        return value - value % powerOfTwoNumber;
    }
#if NETCOREAPP
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
#endif
    public static double Clamp(double value, double min, double max)
    {
        return value < min ? min : value > max ? max : value;
    }

#if NETCOREAPP
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
#endif
    public static long Clamp(long value, long min, long max)
    {
        return value < min ? min : value > max ? max : value;
    }

#if NETCOREAPP
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
#endif
    public static float Clamp(float value, float min, float max)
    {
        return value < min ? min : value > max ? max : value;
    }

#if NETCOREAPP
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
#endif
    public static int Clamp(int value, int min, int max)
    {
        return value < min ? min : value > max ? max : value;
    }

    /// <summary>
    ///     Finds the next power of two.
    /// </summary>
    /// <param name="value">The value.</param>
    public static int NextPowerOfTwo(int value)
    {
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
    /// Align width to next divide by 4
    /// </summary>
    public static ulong Align4(ulong width)
    {
        var result = width;
        var flag = 4U - (width & 3UL);
        if (flag != 4UL) result += flag;
        Debug.Assert((result & 3UL) == 0UL);
        return result;
    }

    /// <summary>
    ///     Gets the geometric distance.
    /// </summary>
    /// <param name="p1">The first point.</param>
    /// <param name="p2">The second point.</param>
    /// <returns>The geometric distance between <paramref name="p1" /> and <paramref name="p2" />.</returns>
    public static double Distance(Offset p1, Offset p2)
    {
        return Math.Sqrt(Math.Pow(p1.GetX() - p2.GetX(), 2d) + Math.Pow(p1.GetY() - p2.GetY(), 2d));
    }

    /// <summary>
    ///     Converts degrees to radians.
    /// </summary>
    /// <param name="value">The angle in degrees.</param>
    public static double ToRadians(double value)
    {
        return (Math.PI / 180) * value;
    }

    /// <summary>
    ///     Converts radians to degrees.
    /// </summary>
    /// <param name="value">The angle in radians.</param>
    public static double ToDegrees(double value)
    {
        return (180 / Math.PI) * value;
    }

    /// <summary>
    ///     Gets the geometric rectangle.
    /// </summary>
    /// <param name="p1">The first point.</param>
    /// <param name="p2">The second point.</param>
    /// <returns>
    ///     The geometric rectangle between <paramref name="p1" /> and <paramref name="p2" />.
    /// </returns>
    public static FloatRect BoundingFloatRect(Offset p1, Offset p2)
    {
        var x = Math.Min(p1.GetX(), p2.GetX());
        var y = Math.Min(p1.GetY(), p2.GetY());
        var w = Math.Max(p1.GetX(), p2.GetX());
        var h = Math.Max(p1.GetY(), p2.GetY());
        return FloatRect.d(x, y, w, h);
    }

    /// <summary>
    ///     Gets the geometric rectangle.
    /// </summary>
    /// <param name="p1">The first point.</param>
    /// <param name="p2">The second point.</param>
    /// <returns>
    ///     The geometric rectangle between <paramref name="p1" /> and <paramref name="p2" />.
    /// </returns>
    public static ImageRegion BoundingIntRect(Extent p1, Extent p2)
    {
        var x = Math.Min(p1.GetX(), p2.GetX());
        var y = Math.Min(p1.v(), p2.v());
        var w = Math.Max(p1.GetX(), p2.GetX());
        var h = Math.Max(p1.v(), p2.v());
        return ImageRegion.FromLTRB(x, y, w, h);
    }

    /// <summary>
    ///     Gets the geometric point.
    /// </summary>
    /// <param name="p1">The first point.</param>
    /// <param name="p2">The second point.</param>
    /// <returns>The point halfway between both points.</returns>
    public static Offset MidpointFloat(Offset p1, Offset p2)
    {
        return new Offset((p1.GetX() + p2.GetX()) / 2f, (p1.GetY() + p2.GetY()) / 2f);
    }

    public static Extent MidpointInt(Extent p1, Extent p2)
    {
        return new Extent((p1.GetX() + p2.GetX()) / 2, (p1.v() + p2.v()) / 2);
    }

    /// <summary>
    ///     Gets the geometric point.
    /// </summary>
    /// <param name="rect">The rectangle.</param>
    /// <returns>The center of the rectangle.</returns>
    public static Extent RectCenterInt(ImageRegion rect)
    {
        return new Extent((rect.n() + rect.b()) / 2, (rect.B() + rect.m()) / 2);
    }

    /// <summary>
    ///     Gets the geometric point.
    /// </summary>
    /// <param name="rect">The rectangle.</param>
    /// <returns>The center of the rectangle.</returns>
    public static Offset RectCenterFloat(FloatRect rect)
    {
        return new Offset((rect.n() + rect.b()) / 2f, (rect.B() + rect.m()) / 2f);
    }

    /// <summary>
    ///     Gets the union of the bounds of all given point arrays.
    /// </summary>
    /// <param name="pts">The point arrays.</param>
    /// <returns>The rectangle that contains all given points.</returns>
    public static ImageRegion UnionBounds(IList<Extent[]> pts)
    {
        if (pts == null || pts.Count == 0)
            return ImageRegion.Empty();
        var firstPoint = pts[0][0];
        var result = new ImageRegion(firstPoint.GetX(), firstPoint.v(), 0, 0);
        foreach (var array in pts)
        {
            var rectangle = d(array);
            result = ImageRegion.Union(result, rectangle);
        }

        return result;
    }

    /// <summary>
    ///     Gets geometric point.
    /// </summary>
    /// <param name="points">The points.</param>
    /// <returns>The average of all points.</returns>
    public static Offset Centroid(Offset[] points)
    {
        if (points == null)
            throw new ArgumentNullException(nameof(points));

        if (points.Length == 0)
            return Offset.GetZero();
        var x = 0f;
        var y = 0f;
        foreach (var t in points)
        {
            x += t.GetX();
            y += t.GetY();
        }

        return new Offset(x / points.Length, y / points.Length);
    }

    /// <summary>
    ///     Gets rectangle of the set points.
    /// </summary>
    /// <param name="points">The points.</param>
    /// <param name="pathFigure">The path figure.</param>
    /// <returns>
    ///     The rectangle of the set points.
    /// </returns>
    public static FloatRect TransformAndBound(Offset[] points, AngleResult pathFigure)
    {
        if (pathFigure == null)
            throw new ArgumentNullException(nameof(pathFigure));
        pathFigure.d(points);
        return hyz(points);
    }

    /// <summary>
    ///     Gets a point on the ellipse inscribed in a rectangle.
    /// </summary>
    /// <param name="rect">The rectangle.</param>
    /// <param name="angle">The angle in degrees.</param>
    /// <returns>
    ///     The point on the ellipse.
    /// </returns>
    public static Offset PointOnEllipse(FloatRect rect, double angle)
    {
        var a = rect.c() / 2d;
        var b = rect.t() / 2d;
        var num = ToRadians(angle);
        var num2 = (float) (Math.Cos(num) * a) + rect.n() + rect.c() / 2f;
        var num3 = (float) (Math.Sin(num) * b) + rect.B() + rect.t() / 2f;
        return new Offset(num2, num3);
    }

    /// <summary>
    ///     Gets a angle by ellipse.
    /// </summary>
    /// <param name="p1">The first point.</param>
    /// <param name="p2">The second point.</param>
    /// <param name="p3">The third point.</param>
    /// <returns>
    ///     The angle in radians.
    /// </returns>
    public static double AngleBetween(Offset p1, Offset p2, Offset p3)
    {
        var result = 0.0;
        if (p1.GetX() < p2.GetX() && p1.GetY() == p2.GetY())
            return result;
        var distance = Distance(p1, p2);
        var distance2 = Distance(p1, p3);
        if (distance > 0.0 && distance2 > 0.0)
        {
            result = Math.Asin((p2.GetY() - p1.GetY()) / distance);
            if (p2.GetX() < p1.GetX())
                result = Math.PI - result;
        }

        return result;
    }

    /// <summary>
    /// Gets the geometric bounds.
    /// </summary>
    /// <param name="array">The array.</param>
    public static FloatRect UnionRects(IEnumerable<FloatRect> array)
    {
        if (array == null)
            throw new ArgumentNullException(nameof(array));
        var bounds = FloatRect.imu();
        foreach (var item in array)
        {
            if (item.o_)
                continue;

            if (bounds.o_)
                bounds = item;
            else
                bounds = FloatRect.v(item, bounds);
        }

        return bounds;
    }

    /// <summary>
    /// Gets a point on the ellipse spanned by three points.
    /// </summary>
    /// <param name="p1">The first point.</param>
    /// <param name="p2">The second point.</param>
    /// <param name="p3">The third point.</param>
    /// <param name="angle">The angle in degrees.</param>
    /// <returns>
    ///     The point on the ellipse.
    /// </returns>
    public static Offset PointOnArc(Offset p1, Offset p2, Offset p3, double angle)
    {
        var width = Distance(p1, p2);
        var height = Distance(p1, p3);
        var a = width / 2.0;
        var b = height / 2.0;
        var rotation = ComputeAngle(p1, p2, width, height);
        var radians = ToRadians(angle) + rotation;
        var center = MidpointFloat(p3, p2);
        return new Offset((float) (Math.Cos(radians) * a + center.GetX()),
            (float) (Math.Sin(radians) * b + center.GetY()));
    }

    private static double ComputeAngle(Offset p1, Offset p2, double width, double height)
    {
        var result = 0.0;
        if (p1.GetX() < p2.GetX() && p1.GetY() == p2.GetY())
            return result;
        if (width > 0.0 && height > 0.0)
        {
            result = Math.Asin((p2.GetY() - p1.GetY()) / width);
            if (p2.GetX() < p1.GetX())
                result = Math.PI - result;
        }

        return result;
    }
}
