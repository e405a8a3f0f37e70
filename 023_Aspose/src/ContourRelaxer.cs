/*
 * Moves the points of closed contours by a fixed strength, using 16.16 fixed-point arithmetic in
 * which 65536 stands for 1.0. GetOrientation first finds the winding from the sign of the shoelace
 * area, and RelaxContour returns without changes when that yields Degenerate. RelaxContour then
 * walks each contour and turns every non-zero edge into a unit direction with Normalize. At each
 * corner it moves the pending points by the strength plus a shift along the corner bisector, using
 * MulFix and MulDiv for the scaled products.
 */
using System;
using System.Runtime.InteropServices;

internal sealed class ContourRelaxer
{
    public static void RelaxContour(ChannelSource source, int strength)
    {
        // Degenerate covers zero area, zero-width or zero-height bounds, and coordinates beyond
        // ±16777216.
        SolveStatus status = ContourRelaxer.GetOrientation(source);
        if (status == SolveStatus.Degenerate)
        {
            return;
        }
        double[] xs = source.n;
        double[] ys = source.B;
        int first = 0;
        for (int contour = 0; contour < source.bgo; contour++)
        {
            int prevLength = 0;
            int firstLength = 0;
            int last = source.bgp[contour];
            GridVector firstDir;
            firstDir.X = 0;
            firstDir.Y = 0;
            GridVector prevDir;
            prevDir.X = 0;
            prevDir.Y = 0;
            int anchor = last;
            int start = -1;
            // Indices wrap from last back to first. The walk stops when current reaches the anchor
            // again, or when the anchor has come back round to the recorded start corner.
            for (int current = first; current != anchor && anchor != start; current = ((current < last) ? (current + 1) : first))
            {
                GridVector dir;
                int length;
                if (current != start)
                {
                    dir.X = (int)(xs[current] - xs[anchor]);
                    dir.Y = (int)(ys[current] - ys[anchor]);
                    length = (int)ContourRelaxer.Normalize(ref dir);
                    // An edge of zero length comes from repeated points. It is skipped, so the
                    // corner is measured against the next distinct point.
                    if (length == 0)
                    {
                        continue;
                    }
                }
                else
                {
                    dir = firstDir;
                    length = firstLength;
                }
                if (prevLength != 0)
                {
                    // The first corner that has two real edges becomes start, and its incoming
                    // edge is kept. When current later returns to start, that saved edge closes
                    // the contour.
                    if (start < 0)
                    {
                        start = anchor;
                        firstDir = prevDir;
                        firstLength = prevLength;
                    }
                    GridVector shift;
                    // With unit directions the dot product is the cosine of the turn. -61440 is
                    // -0.9375 on this scale, so corners that nearly reverse get no shift. For a
                    // straight run, dot is 65536, and adding 65536 gives 131072, which is 1 + cos.
                    int dot = ContourRelaxer.MulFix(prevDir.X, dir.X) + ContourRelaxer.MulFix(prevDir.Y, dir.Y);
                    if (dot > -61440)
                    {
                        dot += 65536;
                        // Summing the perpendiculars of the two edges points the shift along the
                        // corner bisector. Which component is negated follows the orientation from
                        // GetOrientation.
                        shift.X = prevDir.Y + dir.Y;
                        shift.Y = prevDir.X + dir.X;
                        if (status == SolveStatus.Negative)
                        {
                            shift.X = -shift.X;
                        }
                        else
                        {
                            shift.Y = -shift.Y;
                        }
                        int cross = ContourRelaxer.MulFix(dir.X, prevDir.Y) - ContourRelaxer.MulFix(dir.Y, prevDir.X);
                        if (status == SolveStatus.Negative)
                        {
                            cross = -cross;
                        }
                        // When strength·sin exceeds limit·(1+cos), the shift is scaled by the
                        // shorter adjacent edge over sin instead of by strength over (1+cos). This
                        // caps the shift at sharp corners.
                        int limit = Math.Min(prevLength, length);
                        shift.X = ((ContourRelaxer.MulFix(strength, cross) > ContourRelaxer.MulFix(limit, dot)) ? ContourRelaxer.MulDiv(shift.X, limit, cross) : ContourRelaxer.MulDiv(shift.X, strength, dot));
                        shift.Y = ((ContourRelaxer.MulFix(strength, cross) > ContourRelaxer.MulFix(limit, dot)) ? ContourRelaxer.MulDiv(shift.Y, limit, cross) : ContourRelaxer.MulDiv(shift.Y, strength, dot));
                    }
                    else
                    {
                        shift.X = 0;
                        shift.Y = 0;
                    }
                    // Every point from the anchor up to, but not including, current gets the same
                    // offset, including repeated points skipped earlier. The anchor ends on
                    // current.
                    while (anchor != current)
                    {
                        xs[anchor] += strength + shift.X;
                        ys[anchor] += strength + shift.Y;
                        anchor = ((anchor < last) ? (anchor + 1) : first);
                    }
                }
                else
                {
                    anchor = current;
                }
                prevDir = dir;
                prevLength = length;
            }
            first = last + 1;
        }
    }

    private enum SolveStatus
    {
        Negative = 0,
        Positive = 1,
        Degenerate = 2
    }

    [StructLayout(LayoutKind.Sequential)]
    private struct GridVector
    {
        public int X;

        public int Y;
    }

    /// <summary>
    /// Returns the vector's length and rewrites the vector as a 16.16 unit vector. Axis-aligned
    /// input is handled exactly: (0, -5) becomes (0, -65536) and returns 5, while (0, 0) is left
    /// unchanged and returns 0.
    /// </summary>
    private static uint Normalize(ref GridVector vector)
    {
        int x = vector.X;
        int y = vector.Y;
        int signX = 1;
        int signY = 1;
        uint absX = (uint)x;
        uint absY = (uint)y;
        ContourRelaxer.TakeAbsolute(x, ref absX, ref signX);
        ContourRelaxer.TakeAbsolute(y, ref absY, ref signY);
        if (absX == 0u)
        {
            if (absY > 0u)
            {
                vector.Y = signY * 65536;
            }
            return absY;
        }
        if (absY == 0u)
        {
            if (absX > 0u)
            {
                vector.X = signX * 65536;
            }
            return absX;
        }
        // The first estimate is the larger magnitude plus half the smaller one: (3, 4) gives 4 + 1
        // = 5.
        uint estimate = ((absX <= absY) ? (absY + (absX >> 1)) : (absX + (absY >> 1)));
        int shift = 31 - ContourRelaxer.BitLength(estimate);
        shift -= 15 + Convert.ToInt32((estimate >= (0xAAAAAAAAu >> shift)));
        if (shift > 0)
        {
            absX <<= shift;
            absY <<= shift;
            estimate = ((absX <= absY) ? (absY + (absX >> 1)) : (absX + (absY >> 1)));
        }
        else
        {
            absX >>= -shift;
            absY >>= -shift;
            estimate >>= -shift;
        }
        int correction = 65536 - (int)estimate;
        x = (int)absX;
        y = (int)absY;
        uint unitX;
        uint unitY;
        int delta;
        // correction starts at 1.0 minus the scaled estimate and is adjusted while each step stays
        // positive. unitX and unitY from the last pass become the unit components.
        do
        {
            unitX = (uint)(x + (x * correction >> 16));
            unitY = (uint)(y + (y * correction >> 16));
            delta = -(int)(unitX * unitX + unitY * unitY) / 512;
            delta = delta * ((65536 + correction) >> 8) / 65536;
            correction += delta;
        }
        while (delta > 0);
        vector.X = (int)((signX < 0) ? (0 - unitX) : unitX);
        vector.Y = (int)((signY < 0) ? (0 - unitY) : unitY);
        estimate = (uint)(65536 + (int)(unitX * absX + unitY * absY) / 65536);
        if (shift > 0)
        {
            estimate = (uint)(((long)estimate + (long)(1 << shift - 1) >> shift) & 0xFFFFFFFFu);
        }
        else
        {
            estimate <<= -shift;
        }
        return estimate;
    }

    private static void TakeAbsolute(int value, ref uint magnitude, ref int sign)
    {
        if (value < 0)
        {
            magnitude = 0u - magnitude;
            sign = -sign;
        }
    }

    private static int BitLength(uint value)
    {
        int count = 0;
        while (value > 0u)
        {
            value >>= 1;
            count++;
        }
        return count;
    }

    /// <summary>
    /// This is a 16.16 product with a 64-bit intermediate, truncated toward zero. MulFix(32768,
    /// 131072) = 65536, that is, 0.5 × 2 = 1.
    /// </summary>
    private static int MulFix(int a, int b)
    {
        return (int)((long)a * (long)b / 65536L);
    }

    /// <summary>
    /// Computes a·b/c with a 64-bit intermediate, so MulDiv(65536, 3, 2) = 98304. When c is zero,
    /// the result saturates to int.MinValue or int.MaxValue according to the sign of a·b.
    /// </summary>
    private static int MulDiv(int a, int b, int c)
    {
        if (c == 0)
        {
            return (a * b < 0) ? int.MinValue : int.MaxValue;
        }
        return (int)((long)a * (long)b / c);
    }

    private static SolveStatus GetOrientation(ChannelSource source)
    {
        if (source.t <= 0)
        {
            return SolveStatus.Negative;
        }
        ProfileInfo bounds = ContourRelaxer.ComputeBounds(source);
        if (bounds.d == bounds.c || bounds.v == bounds.t)
        {
            return SolveStatus.Degenerate;
        }
        if (bounds.d < -16777216.0 || bounds.v < -16777216.0 || bounds.c > 16777216.0 || bounds.t > 16777216.0)
        {
            return SolveStatus.Degenerate;
        }
        // Coordinates are shifted right until about 14 significant bits remain, so the area
        // products fit in an int. A largest magnitude of 1000000 has 20 bits and gives a shift of
        // 6.
        int shiftX = ContourRelaxer.BitLength((uint)((long)Math.Abs(bounds.c) | (long)Math.Abs(bounds.d))) - 14;
        shiftX = Math.Max(shiftX, 0);
        int shiftY = ContourRelaxer.BitLength((uint)(bounds.t - bounds.v)) - 14;
        shiftY = Math.Max(shiftY, 0);
        double[] xs = source.n;
        double[] ys = source.B;
        int first = 0;
        int area = 0;
        for (int contour = 0; contour < source.bgo; contour++)
        {
            int last = source.bgp[contour];
            GridVector previous;
            previous.X = (int)xs[last] >> shiftX;
            previous.Y = (int)ys[last] >> shiftY;
            for (int point = first; point <= last; point++)
            {
                GridVector next;
                next.X = (int)xs[point] >> shiftX;
                next.Y = (int)ys[point] >> shiftY;
                // Each shoelace term is (y1 - y0)(x1 + x0), starting from the contour's last point
                // so the loop closes. The sign of the total gives the winding, and a total of zero
                // gives Degenerate.
                area = ContourRelaxer.Add(area, ContourRelaxer.Multiply(next.Y - previous.Y, next.X + previous.X));
                previous = next;
            }
            first = last + 1;
        }
        if (area > 0)
        {
            return SolveStatus.Positive;
        }
        if (area < 0)
        {
            return SolveStatus.Negative;
        }
        return SolveStatus.Degenerate;
    }

    private static int Add(int a, int b)
    {
        return a + b;
    }

    private static int Multiply(int a, int b)
    {
        return a * b;
    }

    /// <summary>
    /// Sets d and c to the smallest and largest x, and v and t to the smallest and largest y, over
    /// the first t points. With no points, all four are zero.
    /// </summary>
    private static ProfileInfo ComputeBounds(ChannelSource source)
    {
        ProfileInfo result = new ProfileInfo();
        if (source.t == 0)
        {
            result.d = (result.v = 0.0);
            result.c = (result.t = 0.0);
        }
        else
        {
            double[] xs = source.n;
            double[] ys = source.B;
            result.c = (result.d = xs[0]);
            result.t = (result.v = ys[0]);
            for (int i = 1; i < source.t; i++)
            {
                double x = xs[i];
                if (x < result.d)
                {
                    result.d = x;
                }
                if (x > result.c)
                {
                    result.c = x;
                }
                double y = ys[i];
                if (y < result.v)
                {
                    result.v = y;
                }
                if (y > result.t)
                {
                    result.t = y;
                }
            }
        }
        return result;
    }
}
