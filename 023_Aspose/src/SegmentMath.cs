/*
 * Clips a two-point segment against a BoundingBox, first on gwf (between cod and n) and then on
 * gwe (between coc and coe). ClipSegmentsInto keeps the parts lying beyond the gwe edges as points
 * on those edges, so it can emit up to four points, written in the segment's original direction.
 * TryClipSegments trims both ends and writes exactly two points, or reports rejection. Both rely
 * on XAtY and YAtX for linear interpolation, with Clamp keeping an interpolated gwe within the
 * segment's own span.
 */
using System;
using System.Collections.Generic;

internal static class SegmentMath
{
    /// <summary>
    /// Returns the index of the last point written to result (1 to 3), or 0 when the segment lies
    /// wholly outside the gwf range; result needs room for four points. Example: a segment at gwf 5
    /// from gwe -5 to 5, in a box spanning 0..10 on both, overhangs only coc, so it returns 2.
    /// </summary>
    internal static int ClipSegmentsInto(PointValue[] segment, BoundingBox box, ref PointValue[] result)
    {
        int low;
        int high;

        if ((segment[0].gwf < segment[1].gwf))
        {
            low = 0;
            high = 1;
        }
        else
        {
            high = 0;
            low = 1;
        }

        // Touching counts as outside, so a segment lying exactly at cod or n is rejected.
        if ((segment[high].gwf <= box.cod))
        {
            return 0;
        }

        if ((segment[low].gwf >= box.n))
        {
            return 0;
        }

        int count;
        PointValue[] clipped = new PointValue[2];
        Array.Copy(segment, clipped, 2);

        // XAtY reads segment rather than clipped, so both gwf clips interpolate between the
        // original endpoints.
        if ((segment[low].gwf < box.cod))
        {
            clipped[low].ngv(XAtY(segment, box.cod), box.cod);
        }

        if ((clipped[high].gwf > box.n))
        {
            clipped[high].ngv(XAtY(segment, box.n), box.n);
        }

        ArraySlice2<PointValue> points = null;
        PointValue[] split;
        int last = 1;
        int index;
        bool reversed;

        // The gwe order comes from the original segment; reversed marks that segment[0] has the
        // larger or equal gwe.
        if ((segment[0].gwe < segment[1].gwe))
        {
            low = 0;
            high = 1;
            reversed = false;
        }
        else
        {
            low = 1;
            high = 0;
            reversed = true;
        }

        // When the segment lies wholly at or beyond one gwe edge, both ends take that edge's gwe,
        // keep their gwf, and last stays 1.
        if ((clipped[high].gwe <= box.coc))
        {
            clipped[0].gwe = clipped[1].gwe = box.coc;
            points = new ArraySlice2<PointValue>(clipped, 0, clipped.Length);
            reversed = false;
        }
        else if ((clipped[low].gwe >= box.coe))
        {
            clipped[0].gwe = clipped[1].gwe = box.coe;
            points = new ArraySlice2<PointValue>(clipped, 0, clipped.Length);
            reversed = false;
        }
        else
        {
            // Points are built in increasing gwe order; each overhang past coc or coe adds two
            // points built from that edge value, one with the end's own gwf and one with the gwf
            // interpolated at the edge, while an end inside the box is copied as is.
            split = new PointValue[4];
            count = 0;

            if ((clipped[low].gwe < box.coc))
            {
                split[count].ngv(box.coc, clipped[low].gwf);
                ++count;
                split[count].ngv(box.coc, YAtX(clipped, box.coc));
            }
            else
            {
                split[count] = clipped[low];
            }

            ++count;

            if ((clipped[high].gwe > box.coe))
            {
                split[count].ngv(box.coe, YAtX(clipped, box.coe));
                ++count;
                split[count].ngv(box.coe, clipped[high].gwf);
            }
            else
            {
                split[count] = clipped[high];
            }

            // count is now the last filled slot: 1 with no overhang, 2 with one, 3 with both.
            last = count;
            points = new ArraySlice2<PointValue>(split, 0, split.Length);
        }

        // Writing back to front restores the input's direction when its first point had the larger
        // gwe.
        if (reversed)
        {
            for (index = 0; (index <= last); ++index)
            {
                result[last - index] = points[index];
            }
        }
        else
        {
            Array.Copy(points.n(), result, last + 1);
        }

        return last;
    }

    /// <summary>
    /// Returns false when the segment misses the box; otherwise it writes two clipped points into
    /// result, which may be the segment array itself. Up to three points feed the bounds check, but
    /// only the first two are clipped.
    /// </summary>
    internal static bool TryClipSegments(PointValue[] segment, BoundingBox box, PointValue[] result)
    {
        int low;
        int high;
        BoundingBox bounds = default(BoundingBox);
        int count = ((segment.Length > 3) ? 3 : segment.Length);
        PointValue[] head = new PointValue[count];
        Array.Copy(segment, head, count);
        bounds.d(new List<PointValue>(head));

        if (Contains(box, bounds))
        {
            // Reference comparison: in-place calls already hold the points.
            if ((segment != result))
            {
                Array.Copy(segment, result, 2);
            }

            return true;
        }

        // Quick rejection by comparing the segment's bounds against each box edge.
        if (IsOutside(bounds.coe, box.coc, bounds.c()) || IsOutside(box.coe, bounds.coc, bounds.c()) || IsOutside(bounds.n, box.cod, bounds.t()) || IsOutside(box.n, bounds.cod, bounds.t()))
        {
            return false;
        }

        if ((segment[0].gwf < segment[1].gwf))
        {
            low = 0;
            high = 1;
        }
        else
        {
            low = 1;
            high = 0;
        }

        PointValue[] clipped = new PointValue[2];
        Array.Copy(segment, clipped, 2);

        if ((clipped[low].gwf < box.cod))
        {
            clipped[low].ngv(XAtY(segment, box.cod), box.cod);
        }

        if ((clipped[high].gwf > box.n))
        {
            clipped[high].ngv(XAtY(segment, box.n), box.n);
        }

        // The ends are re-ordered by gwe because the gwf clip may have moved them.
        if ((clipped[0].gwe < clipped[1].gwe))
        {
            low = 0;
            high = 1;
        }
        else
        {
            low = 1;
            high = 0;
        }

        // Rejection here needs differing gwe ends; a segment with equal gwe ends goes on to the
        // edge clipping below.
        if ((clipped[high].gwe <= box.coc || clipped[low].gwe >= box.coe) && (clipped[low].gwe < clipped[high].gwe))
        {
            return false;
        }

        if ((clipped[low].gwe < box.coc))
        {
            clipped[low].ngv(box.coc, YAtX(segment, box.coc));
        }

        if ((clipped[high].gwe > box.coe))
        {
            clipped[high].ngv(box.coe, YAtX(segment, box.coe));
        }

        Array.Copy(clipped, result, clipped.Length);
        return true;
    }

    /// <summary>
    /// Interpolates gwe at a given gwf. When FilterTable.kwp accepts the gwf difference, the
    /// division is skipped and FilterTable.v of the two gwe values is returned. Example: from (0,0)
    /// to (10,20) at gwf 5 gives 0 + 5*10/20 = 2.5.
    /// </summary>
    private static float XAtY(PointValue[] segment, float y)
    {
        if ((FilterTable.kwp(segment[1].gwf - segment[0].gwf)))
        {
            return FilterTable.v(segment[0].gwe, segment[1].gwe);
        }

        double x0 = (double)segment[0].gwe;
        double y0 = (double)segment[0].gwf;
        double x1 = (double)segment[1].gwe;
        double y1 = (double)segment[1].gwf;
        return (float)Clamp(x0 + ((double)y - y0) * (x1 - x0) / (y1 - y0), x0, x1);
    }

    /// <summary>
    /// Same interpolation for gwf at a given gwe, but without clamping.
    /// </summary>
    private static float YAtX(PointValue[] segment, float x)
    {
        if ((FilterTable.kwp(segment[1].gwe - segment[0].gwe)))
        {
            return FilterTable.v(segment[0].gwf, segment[1].gwf);
        }

        double x0 = (double)segment[0].gwe;
        double y0 = (double)segment[0].gwf;
        double x1 = (double)segment[1].gwe;
        double y1 = (double)segment[1].gwf;
        return (float)(y0 + ((double)x - x0) * (y1 - y0) / (x1 - x0));
    }

    /// <summary>
    /// Limits value to the range between min and max; when max &lt; min, the pair first goes to
    /// FilterTable.d, because XAtY passes endpoints in either order.
    /// </summary>
    private static double Clamp(double value, double min, double max)
    {
        if ((max < min))
        {
            FilterTable.d(ref min, ref max);
        }

        if ((value < min))
        {
            value = min;
        }
        else if ((value > max))
        {
            value = max;
        }

        return value;
    }

    /// <summary>
    /// All four comparisons are inclusive, so a shared edge still counts as contained.
    /// </summary>
    private static bool Contains(BoundingBox outer, BoundingBox inner)
    {
        return (outer.coc <= inner.coc && (outer.cod <= inner.cod && (outer.coe >= inner.coe && outer.n >= inner.n)));
    }

    /// <summary>
    /// True when edge is below limit, or equal to it while extent is positive.
    /// </summary>
    private static bool IsOutside(float edge, float limit, float extent)
    {
        return (edge <= limit && (edge < limit || extent > 0f));
    }
}
