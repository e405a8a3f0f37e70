/*
 * Sizes arrow heads from a line width and two size classes, then shortens a Bezier segment or a
 * point path so the line stops where the head begins. TrimLine moves one endpoint of a segment
 * straight toward its nearest control point through PointAlong. ExtendPath walks a path's points
 * inward from one end, removes those closer to the end than the head length, and inserts the point
 * where a circle of that radius around the end crosses the path, found by IntersectCircle. A
 * negative Custom length instead adds a point beyond the end.
 */
using System;
using System.Drawing;

/// <summary>
/// Computes arrow head lengths and trims or extends lines to make room for them.
/// </summary>
internal static class ArrowSizing
{
    /// <summary>
    /// Rows are indexed by width class and columns by length class; Open heads use width times this
    /// entry instead of Tables2.ScaleFactors.
    /// </summary>
    private static readonly float[][] OpenArrowRatios =
    {
        new float[] { 1.1f, 2.6f, 4.5f },
        new float[] { 1.4f, 1.9f, 2.3f },
        new float[] { 1.4f, 1.7f, 1.9f }
    };

    internal static void TrimLine(BezierSegment2 segment, float length, bool atStart)
    {
        // Zero or negative lengths leave the segment as it is, so this method never lengthens a
        // segment.
        if (length <= 0f)
        {
            return;
        }

        PointF from, toward;
        // The distance is measured along the straight line to the control point, not along the
        // curve; if that control point equals the endpoint, PointAlong returns the endpoint
        // unchanged.
        if (atStart)
        {
            from = segment.GetStart();
            toward = segment.GetControlPoint1();
        }
        else
        {
            from = segment.GetEnd();
            toward = segment.GetControlPoint2();
        }
        ApplyTrim(length, segment, from, toward, atStart);
    }

    private static void ApplyTrim(float length, BezierSegment2 segment, PointF from, PointF toward, bool atStart)
    {
        segment.SetStart(atStart ? PointAlong(from, toward, length) : segment.GetStart());
        segment.SetEnd(atStart ? segment.GetEnd() : PointAlong(from, toward, length));
    }

    internal static float ArrowLength(ArrowHeadStyle style, float width, SizeClass widthClass, SizeClass lengthClass, float customRatio)
    {
        // Arrow, Stealth, Diamond and Oval all scale this value: if width times the scale factor
        // is 4, Arrow gives 11.6, Stealth 7.2, and Diamond and Oval 2. Open with width 2, width
        // class 0 and length class 2 gives 2 * 4.5 = 9.
        float scaled = width * Tables2.ScaleFactors[(int)lengthClass];
        switch (style)
        {
            case ArrowHeadStyle.Arrow:
                return 2.9f * scaled;
            case ArrowHeadStyle.Stealth:
                return 1.8000001f * scaled;
            case ArrowHeadStyle.Open:
                return width * OpenArrowRatios[(int)widthClass][(int)lengthClass];
            case ArrowHeadStyle.Custom:
                return width * customRatio;
            case ArrowHeadStyle.Diamond:
            case ArrowHeadStyle.Oval:
                return 0.5f * scaled;
            default:
                throw new InvalidOperationException(StringTable2.Lookup(-2076937385));
        }
    }

    internal static PointF PointAlong(PointF from, PointF toward, float distance)
    {
        // Moves distance units from `from` in the direction of `toward`; a negative distance goes
        // the opposite way. Example: (0,0) toward (3,4) has length 5, so distance 2 gives ratio
        // 0.4 and (1.2,1.6); coincident points give ratio 0 and return `from`.
        double dx = toward.X - from.X;
        double dy = toward.Y - from.Y;
        double length = Math.Sqrt(MathUtil.Square(dx) + MathUtil.Square(dy));
        double ratio = 0d;
        if (length != 0d)
        {
            ratio = distance / length;
        }
        return new PointF((float)(from.X + dx * ratio), (float)(from.Y + dy * ratio));
    }

    internal static bool ExtendPath(PathShape3 path, ArrowHeadStyle style, float length, bool atStart)
    {
        int lastIndex = Tables2.GetLastIndex(path, atStart);
        PointF anchor = path.GetPoints()[lastIndex];
        if (MathUtil.IsZero(length))
        {
            return true;
        }
        // A negative length is honoured only for Custom heads; for other styles the path is left
        // unchanged.
        if (length < 0f && style != ArrowHeadStyle.Custom)
        {
            return true;
        }

        PointF previous = anchor;
        int step = atStart ? 1 : -1;
        int index = lastIndex + step;
        // Requires at least two points; step walks inward, forward from the start or backward from
        // the end.
        PointF current = path.GetPoints()[index];

        if (length < 0f)
        {
            // Adds a point |length| beyond the anchor, away from its neighbour, and removes
            // nothing.
            PointF extended = PointAlong(anchor, current, length);
            path.GetPoints().Insert(atStart ? 0 : path.GetPoints().GetCount(), extended);
            return true;
        }

        float distance = 0f;
        float maxDistance = 0f;
        // Stops at the first point whose straight-line distance from the anchor reaches length;
        // maxDistance records the farthest point passed.
        while ((distance = GeometryHelper3.Distance(anchor, current)) < length)
        {
            if (distance > maxDistance)
            {
                maxDistance = distance;
            }
            index += step;
            // When the walk runs off the path, false means every point coincided with the anchor;
            // otherwise the last valid index is used and the length is halved from the farthest
            // distance, for example 6 gives 3.
            if (index < 0 || index >= path.GetPoints().GetCount())
            {
                if (MathUtil.IsZero(maxDistance))
                {
                    return false;
                }
                index -= step;
                length = maxDistance * 0.5f;
                break;
            }
            previous = current;
            current = path.GetPoints()[index];
        }

        // The anchor and the points before index are dropped; the point at index is kept.
        RemovePoints(path, atStart, index);
        if (distance > length)
        {
            current = IntersectCircle(previous, current, length, anchor);
            // NaN results, where the line misses the circle or its two points coincide, are not
            // inserted.
            if (!float.IsNaN(current.X) && !float.IsNaN(current.Y))
            {
                path.GetPoints().Insert(atStart ? 0 : path.GetPoints().GetCount(), current);
            }
        }
        return true;
    }

    private static void RemovePoints(PathShape3 path, bool atStart, int index)
    {
        if (atStart)
        {
            // Removes index points from the front, so the point at index becomes the first.
            for (; index > 0; index--)
            {
                path.GetPoints().RemoveAt(0);
            }
            return;
        }

        for (int i = path.GetPoints().GetCount() - 1; i > index; i--)
        {
            path.GetPoints().RemoveAt(i);
        }
    }

    /// <summary>
    /// Intersects the line through two points with a circle around the center.
    /// </summary>
    private static PointF IntersectCircle(PointF start, PointF end, float radius, PointF center)
    {
        double centerX = center.X;
        double centerY = center.Y;
        double x1 = start.X;
        double y1 = start.Y;
        double x2 = end.X;
        double y2 = end.Y;
        double dx = x2 - x1;
        double dy = y2 - y1;

        // For lines steeper than 45 degrees x and y are swapped, so dx is the larger difference
        // and the slope stays finite; the result is swapped back at the end.
        bool steep = Math.Abs(dx) < Math.Abs(dy);
        if (steep)
        {
            centerX = center.Y;
            centerY = center.X;
            x1 = start.Y;
            y1 = start.X;
            x2 = end.Y;
            y2 = end.X;
            dx = x2 - x1;
            dy = y2 - y1;
        }

        double radiusSquared = radius * radius;
        double slope = dy / dx;
        // The intercept is taken relative to the centre's y, so substituting the line into (x -
        // cx)^2 + y^2 = r^2 gives the quadratic a x^2 + b x + c = 0 below.
        double intercept = y1 - centerY - slope * x1;
        double a = slope * slope + 1d;
        double b = (slope * intercept - centerX) * 2d;
        double c = intercept * intercept + centerX * centerX - radiusSquared;
        // A negative discriminant yields NaN here.
        double root = Math.Sqrt(b * b - 4d * a * c);

        // The + root is preferred; the other root is used when the first lies outside the
        // segment's x range, and that root is not checked.
        double x = (-b + root) / (2d * a);
        if (!IsBetween(x, x1, x2))
        {
            x = (-b - root) / (2d * a);
        }
        double y = slope * x - slope * x1 + y1;

        if (!steep)
        {
            return new PointF((float)x, (float)y);
        }
        return new PointF((float)y, (float)x);
    }

    private static bool IsBetween(double value, double bound1, double bound2)
    {
        if (!(bound1 < bound2))
        {
            return value <= bound1 && value >= bound2;
        }
        return value <= bound2 && value >= bound1;
    }
}
