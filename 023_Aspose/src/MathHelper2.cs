/*
 * Static numeric and geometry helpers. They clamp, round and align values, convert between degrees
 * and radians, and work out distances, midpoints, centres, bounding rectangles and points on
 * ellipses for ControlPoint (coordinates GetX() and v()), PackedPoint, IntRect and FloatRectangle.
 * The methods share no state. PointOnEllipse and PointOnArc build on ToRadians, Distance,
 * MidPointFloat and the private ComputeAngle overload, while UnionOfRects and TransformedBounds
 * hand their work to d and jov.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;

/// <summary>
/// Contains methods to make working with various ranges, types and positions easier.
/// </summary>
internal static partial class MathHelper2
{
    /// <summary>
    /// Rounds a value up to the nearest multiple of the given step.
    /// </summary>
    public static long RoundUp(long value, long multiple)
    {
        // Adding multiple - 1 pushes any value that is not already a multiple past the next one,
        // and the remainder is then dropped. For example, 10 with step 4 gives 13 - 1 = 12, and 12
        // gives 15 - 3 = 12. A multiple of zero throws DivideByZeroException from the modulo.
        value += multiple - 1;
        return value - (value % multiple);
    }

    /// <summary>
    /// Clamps a value to the given range.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static double Clamp(double value, double min, double max)
    {
        // A NaN value fails both comparisons and is returned unchanged. If min is greater than
        // max, a value below min returns min.
        return value < min ? min : value > max ? max : value;
    }

    /// <summary>
    /// Clamps a value to the given range.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static long Clamp(long value, long min, long max)
    {
        return value < min ? min : value > max ? max : value;
    }

    /// <summary>
    /// Clamps a value to the given range.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static float Clamp(float value, float min, float max)
    {
        return value < min ? min : value > max ? max : value;
    }

    /// <summary>
    /// Clamps a value to the given range.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static int Clamp(int value, int min, int max)
    {
        return value < min ? min : value > max ? max : value;
    }

    /// <summary>
    /// Returns the smallest power of two that is greater than or equal to the value.
    /// </summary>
    public static int NextPowerOfTwo(int value)
    {
        // Decrementing first keeps exact powers unchanged. 8 becomes 7, the shifts copy its top
        // bit into every lower bit, and the increment gives 8 again; 5 becomes 4, spreads to 7 and
        // returns 8. Zero becomes -1, stays all ones and wraps to 0. Values above 2^30 fill every
        // bit below the sign bit, so in an unchecked context the increment overflows to
        // int.MinValue.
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
    /// Rounds size up to the next multiple of four. For example, 10 has low bits 2, so the padding
    /// is (4 - 2) &amp; 3 = 2 and the result is 12; 12 gets padding 0 and is returned as is.
    /// </summary>
    public static ulong AlignToFourBytes(ulong size)
    {
        ulong aligned = size;

        // For the padding computation, we take the two low-order bits
        //  If they are zeros then the size is a multiple of 4 (otherwise not), 
        //  and thus we just subtract the low-order bits from 4 to get the number of padding
        //  missing bytes. To avoid a zero padding count in case when size % 4 is zero, 
        //  we do a subtraction from 4 and modulo operation by 4.
        ulong padding = (4UL - (size & 3UL)) & 3UL;
        if (padding != 0)
            aligned += padding;

        return aligned;
    }

    /// <summary>
    /// Returns the distance between two points.
    /// </summary>
    public static double Distance(ControlPoint first, ControlPoint second)
    {
        // Euclidean distance, with each coordinate difference squared by Math.Pow.
        return Math.Sqrt(Math.Pow(first.GetX() - second.GetX(), 2) + Math.Pow(first.v() - second.v(), 2));
    }

    /// <summary>
    /// Converts degrees to radians.
    /// </summary>
    public static double ToRadians(double degrees)
    {
        // The factor is pi / 180, so 180 degrees gives pi; ToDegrees uses the inverse factor.
        return 0.01745329251994329577 * degrees;
    }

    /// <summary>
    /// Converts radians to degrees.
    /// </summary>
    public static double ToDegrees(double radians)
    {
        return 57.295779513082320876798154814105 * radians;
    }

    /// <summary>
    /// Returns the rectangle spanned by two points.
    /// </summary>
    public static FloatRectangle BoundingRectF(ControlPoint first, ControlPoint second)
    {
        // Taking the min and max on each axis makes the order of the two points irrelevant, so
        // right is never less than left and bottom never less than top.
        float left = Math.Min(first.GetX(), second.GetX());
        float top = Math.Min(first.v(), second.v());
        float right = Math.Max(first.GetX(), second.GetX());
        float bottom = Math.Max(first.v(), second.v());

        return FloatRectangle.FromLTRB(left, top, right, bottom);
    }

    /// <summary>
    /// Returns a Rectangle matching the smallest point in the a and the greatest in the b.
    /// </summary>
    public static IntRect BoundingRect(PackedPoint first, PackedPoint second)
    {
        int left = Math.Min(first.GetX(), second.GetX());
        int top = Math.Min(first.GetY(), second.GetY());
        int right = Math.Max(first.GetX(), second.GetX());
        int bottom = Math.Max(first.GetY(), second.GetY());

        return IntRect.FromLTRB(left, top, right, bottom);
    }

    /// <summary>
    /// Returns the middle point between two points.
    /// </summary>
    public static PackedPoint MidPointInt(PackedPoint first, PackedPoint second)
    {
        // Integer division truncates toward zero, so (1, 1) and (2, 2) give (1, 1).
        return new PackedPoint((first.GetX() + second.GetX()) / 2, (first.GetY() + second.GetY()) / 2);
    }

    /// <summary>
    /// Returns the middle point between two points.
    /// </summary>
    public static ControlPoint MidPointFloat(ControlPoint first, ControlPoint second)
    {
        return new ControlPoint((first.GetX() + second.GetX()) / 2, (first.v() + second.v()) / 2);
    }

    /// <summary>
    /// Returns the center point of the rectangle.
    /// </summary>
    public static PackedPoint CenterOf(IntRect rect)
    {
        return new PackedPoint((rect.Left() + rect.Right()) / 2, (rect.Top() + rect.Bottom()) / 2);
    }

    /// <summary>
    /// Returns the center point of the rectangle.
    /// </summary>
    public static ControlPoint CenterOf(FloatRectangle rect)
    {
        return new ControlPoint((rect.GetLeftEdge() + rect.GetRight()) / 2, (rect.GetTopEdge() + rect.GetBottom()) / 2);
    }

    /// <summary>
    /// Returns the average of the given points.
    /// </summary>
    public static ControlPoint Centroid(ControlPoint[] points)
    {
        // A null array throws. An empty array returns ControlPoint.Empty() instead of dividing by a
        // zero length.
        if (points == null)
            throw new ArgumentNullException(ResourceCache.Lookup(596799940));

        if (points.Length == 0)
            return ControlPoint.Empty();

        float sumX = 0;
        float sumY = 0;

        foreach (ControlPoint point in points)
        {
            sumX += point.GetX();
            sumY += point.v();
        }

        return new ControlPoint(sumX / points.Length, sumY / points.Length);
    }

    /// <summary>
    /// Returns the rectangle that bounds all the given polygons.
    /// </summary>
    public static IntRect UnionOfRects(IList<PackedPoint[]> polygons)
    {
        // Null or empty input returns IntRect.GetEmpty(). Otherwise polygons[0] must hold at least
        // one point, because that first point seeds the bounds as a zero-size rectangle into which
        // the result of d(polygon) for every polygon is unioned.
        if ((polygons == null) || (polygons.Count == 0))
            return IntRect.GetEmpty();

        PackedPoint first = polygons[0][0];

        IntRect bounds = new IntRect(first.GetX(), first.GetY(), 0, 0);
        foreach (PackedPoint[] polygon in polygons)
        {
            IntRect polygonBounds = d(polygon);
            bounds = IntRect.Union(bounds, polygonBounds);
        }

        return bounds;
    }

    /// <summary>
    /// Transforms the points and returns their bounding rectangle.
    /// </summary>
    public static FloatRectangle TransformedBounds(ControlPoint[] points, IKeyContext context)
    {
        if (context == null)
            throw new ArgumentNullException(ResourceCache.Lookup(596799806));

        // The same points array goes to context.d first and then to jov, so jov sees it only after
        // context.d has run. The points argument itself is not checked for null.
        context.d(points);

        return jov(points);
    }

    /// <summary>
    /// Rectangle formed from the list of rectangles
    /// </summary>
    public static FloatRectangle UnionRects(IEnumerable<FloatRectangle> rects)
    {
        if (rects == null)
            throw new ArgumentNullException(ResourceCache.Lookup(596799784));

        FloatRectangle result = FloatRectangle.GetEmpty();
        foreach (FloatRectangle rect in rects)
        {
            // Empty rectangles are skipped and the first non-empty one becomes the seed, so no
            // empty rectangle ever enters a union. With no items, or only empty ones, the result
            // stays GetEmpty().
            if (rect.IsEmpty)
                continue;

            if (result.IsEmpty)
                result = rect;
            else
                result = FloatRectangle.Union(rect, result);
        }

        return result;
    }

    /// <summary>
    /// Returns the point on the ellipse inscribed in the rectangle at the given angle in degrees.
    /// </summary>
    public static ControlPoint PointOnEllipse(FloatRectangle bounds, double angle)
    {
        double radiusX = bounds.GetWidth() / 2;
        double radiusY = bounds.GetHeight() / 2;

        double radians = ToRadians(angle);

        // The centre is left + width/2 and top + height/2, and the angle runs from the positive
        // GetX() direction toward increasing v(). For bounds at (0, 0) with width 10 and height 4,
        // angle 0 gives (10, 2) and angle 90 gives (5, 4).
        ControlPoint point = new((float)(Math.Cos(radians) * radiusX) + bounds.GetLeftEdge() + (bounds.GetWidth() / 2),
            (float)(Math.Sin(radians) * radiusY) + bounds.GetTopEdge() + (bounds.GetHeight() / 2));

        return point;
    }

    /// <summary>
    /// Calculates the angle of the line from the start point to the end point.
    /// </summary>
    public static double ComputeAngle(ControlPoint start, ControlPoint end, ControlPoint other)
    {
        double angle = 0.0;
        // The calculation is skipped only for a horizontal line pointing toward larger GetX(),
        // where 0 is already the answer. Asin of the v() difference over the length yields -pi/2
        // to pi/2, and mirroring to pi - angle when end lies to the left covers the other half;
        // for example, start (0, 0) and end (-1, 0) give pi. If either length is zero, including
        // when other coincides with start, 0 is returned.
        if (!(start.GetX() < end.GetX()) || (start.v() != end.v()))
        {
            // calc the lengths between points
            double length = Distance(start, end);
            double otherLength = Distance(start, other);
            if (length > 0.0f && otherLength > 0.0f)
            {
                angle = Math.Asin((end.v() - start.v()) / length);
                if (end.GetX() < start.GetX())
                {
                    angle = Math.PI - angle;
                }
            }
        }

        return angle;
    }

    /// <summary>
    /// Returns a point on the ellipse whose radii are half the distances from the start point to the two other points.
    /// </summary>
    public static ControlPoint PointOnArc(ControlPoint start, ControlPoint end, ControlPoint other, double angle)
    {
        double firstLength = Distance(start, end);
        double secondLength = Distance(start, other);

        double radians;
        double radiusX = firstLength / 2.0;
        double radiusY = secondLength / 2.0;

        // The radii are measured from start, but the centre is the midpoint of other and end. The
        // base angle is added to the parameter angle rather than used to rotate the radii.
        double baseAngle = ComputeAngle(start, end, firstLength, secondLength);
        radians = ToRadians(angle) + baseAngle;

        ControlPoint center = MidPointFloat(other, end);

        ControlPoint point = new((float)(Math.Cos(radians) * radiusX + center.GetX()),
            (float)(Math.Sin(radians) * radiusY + center.v()));

        return point;
    }

    /// <summary>
    /// Calculates the angle of the line from the start point to the end point.
    /// </summary>
    static double ComputeAngle(ControlPoint start, ControlPoint end, double length, double otherLength)
    {
        // Same logic as the public ComputeAngle, but it takes lengths already computed so that
        // PointOnArc measures each distance only once.
        double angle = 0.0;
        if (!(start.GetX() < end.GetX()) || (start.v() != end.v()))
        {
            if (length > 0.0 && otherLength > 0.0)
            {
                angle = Math.Asin((end.v() - start.v()) / length);
                if (end.GetX() < start.GetX())
                {
                    angle = Math.PI - angle;
                }
            }
        }

        return angle;
    }
}
