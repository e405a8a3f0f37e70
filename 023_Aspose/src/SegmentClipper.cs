/*
 * Clips a two-point line segment against an axis-aligned rectangle. ClipSegments first trims the
 * ends at the top and bottom edges by interpolating X. If the segment lies wholly beyond a side,
 * it is flattened onto that edge. Otherwise up to four points are produced, adding runs along the
 * edge for parts that stick out. ClipSegmentsSpan uses bounds tests to accept or reject early,
 * then moves endpoints along the line and always yields two points.
 */
using System;

internal static class SegmentClipper
{
    /// <summary>
    /// Returns 0 when the segment lies entirely above the top or below the bottom; touching an edge
    /// counts as outside. Otherwise it returns the index of the last point written, so the point
    /// count is that value plus one, and result must hold up to four.
    /// </summary>
    internal static int ClipSegments(Arc[] points, FloatRect clip, ref Arc[] result)
    {
        int num;
        int num3;
        if (points[0].Y < points[1].Y)
        {
            num = 0;
            num3 = 1;
        }
        else
        {
            num = 1;
            num3 = 0;
        }

        if (points[num3].Y <= clip.top)
        {
            return 0;
        }

        if (points[num].Y >= clip.bottom)
        {
            return 0;
        }

        Arc[] array = new Arc[2];
        Array.Copy(points, array, 2);
        // Only an endpoint beyond a horizontal edge is moved, to the X interpolated on the
        // original segment at that edge's Y.
        if (points[num].Y < clip.top)
        {
            array[num].Set(SegmentClipper.XAtY(points, clip.top), clip.top);
        }

        if (array[num3].Y > clip.bottom)
        {
            array[num3].Set(SegmentClipper.XAtY(points, clip.bottom), clip.bottom);
        }

        int num4 = 1;
        SegmentBuffer<Arc> qU;
        bool obj;
        if (points[0].X < points[1].X)
        {
            num = 0;
            num3 = 1;
            obj = false;
        }
        else
        {
            num = 1;
            num3 = 0;
            obj = true;
        }

        // A segment entirely left or right has both X values pinned to that edge while keeping the
        // clipped Ys, so it becomes a vertical run along the edge.
        if (array[num3].X <= clip.left)
        {
            array[0].X = (array[1].X = clip.left);
            qU = new SegmentBuffer<Arc>(array, 0, array.Length);
            obj = false;
        }
        else if (array[num].X >= clip.right)
        {
            array[0].X = (array[1].X = clip.right);
            qU = new SegmentBuffer<Arc>(array, 0, array.Length);
            obj = false;
        }
        else
        {
            // For example, (-5,0) to (5,10) with left 0 and right 10 gives (0,0), (0,5), (5,10),
            // and num4 ends as 2. The part left of the edge becomes a run along it, from the
            // outside end's Y to the crossing.
            Arc[] array6 = new Arc[4];
            int num9 = 0;
            if (array[num].X < clip.left)
            {
                array6[num9].Set(clip.left, array[num].Y);
                num9++;
                array6[num9].Set(clip.left, SegmentClipper.YAtX(array, clip.left));
            }
            else
            {
                array6[num9] = array[num];
            }

            num9++;
            if (array[num3].X > clip.right)
            {
                array6[num9].Set(clip.right, SegmentClipper.YAtX(array, clip.right));
                num9++;
                array6[num9].Set(clip.right, array[num3].Y);
            }
            else
            {
                array6[num9] = array[num3];
            }

            num4 = num9;
            qU = new SegmentBuffer<Arc>(array6, 0, array6.Length);
        }

        // array6 is built in ascending X. When point 0 had the larger X, the points are copied
        // back in reverse so result follows the input order.
        if (obj)
        {
            int num10 = 0;
            while (true)
            {
                if (num10 <= num4)
                {
                    result[num4 - num10] = qU[num10];
                    num10++;
                    continue;
                }

                return num4;
            }
        }

        Array.Copy(qU.GetItems(), result, num4 + 1);

        return num4;
    }

    /// <summary>
    /// Bounds are taken from up to three points. A segment fully inside copies its two points, and
    /// the copy is skipped when points and result are the same span. Clearly disjoint bounds return
    /// false. Otherwise exactly two clipped points are written.
    /// </summary>
    internal static bool ClipSegmentsSpan(ReadOnlySpan<Arc> points, FloatRect clip, Span<Arc> result)
    {
        int num = ((points.Length > 3) ? 3 : points.Length);

        FloatRect obj = default(FloatRect);
        obj.FromPoints(points.Slice(0, num));
        ReadOnlySpan<Arc> readOnlySpan;
        if (SegmentClipper.ContainsRect(clip, obj))
        {
            if (points != (System.ReadOnlySpan<Arc>)result)
            {
                readOnlySpan = points.Slice(0, 2);
                readOnlySpan.CopyTo(result);
            }

            return true;
        }

        // Touching edges count as separated only when the bounds have positive size along that
        // axis, so a zero-width box lying on an edge is kept.
        if (SegmentClipper.IsSeparated(obj.right, clip.left, obj.Width()) || SegmentClipper.IsSeparated(clip.right, obj.left, obj.Width()) ||
            SegmentClipper.IsSeparated(obj.bottom, clip.top, obj.Height()) || SegmentClipper.IsSeparated(clip.bottom, obj.top, obj.Height()))
        {
            return false;
        }

        int num2;
        int num3;
        if (points[0].Y < points[1].Y)
        {
            num2 = 0;
            num3 = 1;
        }
        else
        {
            num2 = 1;
            num3 = 0;
        }

        Span<Arc> span = stackalloc Arc[2];
        readOnlySpan = points.Slice(0, 2);
        readOnlySpan.CopyTo(span);
        if (span[num2].Y < clip.top)
        {
            span[num2].Set(SegmentClipper.XAtY(points, clip.top), clip.top);
        }

        if (span[num3].Y > clip.bottom)
        {
            span[num3].Set(SegmentClipper.XAtY(points, clip.bottom), clip.bottom);
        }

        if (span[0].X < span[1].X)
        {
            num2 = 0;
            num3 = 1;
        }
        else
        {
            num2 = 1;
            num3 = 0;
        }

        // Because num2 holds the smaller X, this returns false for a segment beyond a side unless
        // both X values are equal.
        if (span[num3].X <= clip.left || span[num2].X >= clip.right)
        {
            if (span[num2].X < span[num3].X)
            {
                return false;
            }
        }

        if (span[num2].X < clip.left)
        {
            span[num2].Set(clip.left, SegmentClipper.YAtX(points, clip.left));
        }

        if (span[num3].X > clip.right)
        {
            span[num3].Set(clip.right, SegmentClipper.YAtX(points, clip.right));
        }

        span.CopyTo(result);
        return true;
    }

    private static float XAtY(ReadOnlySpan<Arc> points, float y)
    {
        // The result is clamped to the segment's X range. A near-horizontal segment returns the
        // mean of the two Xs instead of dividing by almost zero.
        if (!FixedPoint.IsNearZero(points[1].Y - points[0].Y))
        {
            double num = points[0].X;
            double num2 = points[0].Y;
            double num3 = points[1].X;
            double num4 = points[1].Y;
            return (float)SegmentClipper.ClampBetween(num + ((double)y - num2) * (num3 - num) / (num4 - num2), num, num3);
        }

        return FixedPoint.Average(points[0].X, points[1].X);
    }

    private static float YAtX(ReadOnlySpan<Arc> points, float x)
    {
        // Unlike XAtY, the result is not clamped. A near-vertical segment returns the mean of the
        // two Ys.
        if (!FixedPoint.IsNearZero(points[1].X - points[0].X))
        {
            double num = points[0].X;
            double num2 = points[0].Y;
            double num3 = points[1].X;
            double num4 = points[1].Y;
            return (float)(num2 + (x - num) * (num4 - num2) / (num3 - num));
        }

        return FixedPoint.Average(points[0].Y, points[1].Y);
    }

    /// <summary>
    /// The bounds may be given in either order; they are swapped first so that bound1 is the lower
    /// one.
    /// </summary>
    private static double ClampBetween(double value, double bound1, double bound2)
    {
        if (bound2 < bound1)
        {
            FixedPoint.Swap(ref bound1, ref bound2);
        }

        if (value < bound1)
        {
            value = bound1;
        }
        else if (value > bound2)
        {
            value = bound2;
        }

        return value;
    }

    private static bool ContainsRect(FloatRect outer, FloatRect inner)
    {
        if (outer.left <= inner.left && outer.top <= inner.top && outer.right >= inner.right)
        {
            return outer.bottom >= inner.bottom;
        }

        return false;
    }

    private static bool IsSeparated(float first, float second, float size)
    {
        if (!(first < second))
        {
            if (first == second)
            {
                return size > 0f;
            }

            return false;
        }

        return true;
    }
}
