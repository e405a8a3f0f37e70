/*
 * Holds an immutable bundle of encoded data. PathSolver shifts the points of closed outlines in
 * place using 16.16 fixed point, where 65536 stands for 1.0. Optimize asks GetOrientation for the
 * winding and moves nothing when it is None. Otherwise it walks each contour cyclically: Normalize
 * turns edges into unit vectors plus lengths, and MulFix and MulDiv scale each corner's shift.
 */
using System;

/// <summary>
/// The getters hand out the stored arrays themselves, so writes through them change this block.
/// </summary>
internal sealed class EncodedBlock
{
    private readonly byte[] data;
    private readonly byte[] keys;
    private readonly bool flagged;
    private readonly Codec2 codec;
    private readonly int length;

    public EncodedBlock(byte[] data, byte[] keys, bool flagged, Codec2 codec, int length)
    {
        this.data = data;
        this.keys = keys;
        this.flagged = flagged;
        this.codec = codec;
        this.length = length;
    }

    public byte[] GetData() => this.data;

    public byte[] GetKeys() => this.keys;

    public bool IsFlagged() => this.flagged;

    internal Codec2 GetCodec() => this.codec;

    internal int GetLength() => this.length;
}

internal sealed partial class PathSolver
{
    /// <summary>
    /// Each contour spans first through dsw[contour] inclusive. j trails i as the start of the
    /// incoming edge, and points from j up to i move once a non-zero outgoing edge is found. anchor
    /// marks the first corner handled; when i wraps to it, firstIn stands in as the outgoing edge.
    /// </summary>
    public static void Optimize(PointSet points, int strength)
    {
        Outcome orientation = PathSolver.GetOrientation(points);
        if (orientation == Outcome.None)
            return;
        double[] xs = points.n;
        double[] ys = points.B;
        int first = 0;
        for (int contour = 0; contour < points.dsv; ++contour)
        {
            int inLength = 0;
            int firstLength = 0;
            int last = points.dsw[contour];
            Point2 firstIn;
            firstIn.Y = 0;
            firstIn.X = 0;
            Point2 inVector;
            inVector.Y = 0;
            inVector.X = 0;
            int j = last;
            int anchor = -1;
            for (int i = first; i != j && j != anchor; i = i < last ? i + 1 : first)
            {
                Point2 outVector;
                int outLength;
                if (i != anchor)
                {
                    outVector.X = (int) (xs[i] - xs[j]);
                    outVector.Y = (int) (ys[i] - ys[j]);
                    outLength = (int) PathSolver.Normalize(ref outVector);
                    // A zero-length edge is skipped without moving j, so the repeated point moves
                    // together with the next edge's start.
                    if (outLength == 0)
                        continue;
                }
                else
                {
                    outVector = firstIn;
                    outLength = firstLength;
                }
                // Before any incoming edge exists, the else branch just sets j to i, so the first
                // non-zero edge moves no point.
                if (inLength != 0)
                {
                    if (anchor < 0)
                    {
                        anchor = j;
                        firstIn = inVector;
                        firstLength = inLength;
                    }
                    // cosine is the dot product of the two unit vectors. At or below -61440
                    // (-0.9375) the path nearly turns back, and the shift is zeroed so only
                    // strength is added.
                    int cosine = PathSolver.MulFix(inVector.X, outVector.X) + PathSolver.MulFix(inVector.Y, outVector.Y);
                    Point2 shift;
                    if (cosine > -61440)
                    {
                        // This makes 1 + cos. For a straight edge with in and out both (65536, 0),
                        // it becomes 131072, and the summed perpendicular is (0, 131072) before
                        // the sign flip.
                        cosine += 65536;
                        shift.X = inVector.Y + outVector.Y;
                        shift.Y = inVector.X + outVector.X;
                        if (orientation == Outcome.Clockwise)
                            shift.X = -shift.X;
                        else
                            shift.Y = -shift.Y;
                        int sine = PathSolver.MulFix(outVector.X, inVector.Y) - PathSolver.MulFix(outVector.Y, inVector.X);
                        if (orientation == Outcome.Clockwise)
                            sine = -sine;
                        // The shift is scaled by strength / (1 + cos), unless that exceeds the
                        // shorter edge, where limit / sine is used. In the straight example sine
                        // is 0, so shift.Y becomes strength, and with strength 2 a clockwise point
                        // moves by (2, 4).
                        int limit = Math.Min(inLength, outLength);
                        if (PathSolver.MulFix(strength, sine) <= PathSolver.MulFix(limit, cosine))
                            shift.X = PathSolver.MulDiv(shift.X, strength, cosine);
                        else
                            shift.X = PathSolver.MulDiv(shift.X, limit, sine);
                        if (PathSolver.MulFix(strength, sine) <= PathSolver.MulFix(limit, cosine))
                            shift.Y = PathSolver.MulDiv(shift.Y, strength, cosine);
                        else
                            shift.Y = PathSolver.MulDiv(shift.Y, limit, sine);
                    }
                    else
                    {
                        shift.Y = 0;
                        shift.X = 0;
                    }
                    // Every point from j up to but not including i gets the same offset; j ends
                    // equal to i.
                    while (j != i)
                    {
                        xs[j] += strength + shift.X;
                        ys[j] += strength + shift.Y;
                        j = j < last ? j + 1 : first;
                    }
                }
                else
                    j = i;
                inVector = outVector;
                inLength = outLength;
            }
            first = last + 1;
        }
    }

    /// <summary>
    /// Turns an integer delta into a 16.16 unit vector in place and returns its length in the
    /// delta's units. (0, -5) becomes (0, -65536) and returns 5, and (0, 0) stays and returns 0.
    /// Other deltas estimate the length as the larger part plus half the smaller: 4 + 1 = 5 for (3,
    /// 4).
    /// </summary>
    private static uint Normalize(ref Point2 vector)
    {
        int x = vector.X;
        int y = vector.Y;
        int signX = 1;
        int signY = 1;
        uint absX = (uint) x;
        uint absY = (uint) y;
        PathSolver.ApplySign(x, ref absX, ref signX);
        PathSolver.ApplySign(y, ref absY, ref signY);
        if (absX == 0U)
        {
            if (absY > 0U)
                vector.Y = signY * 65536;
            return absY;
        }
        if (absY == 0U)
        {
            if (absX > 0U)
                vector.X = signX * 65536;
            return absX;
        }
        uint length = absX > absY ? absX + (absY >> 1) : absY + (absX >> 1);
        // The estimate's bit length sets the scaling: for (3, 4), bit length 3 gives shift 13, so
        // the parts become 24576 and 32768 and the estimate 40960.
        int shift = 31 - PathSolver.BitLength(length);
        shift -= 15 + Convert.ToInt32(length >= (0xAAAAAAAAU >> shift));
        if (shift > 0)
        {
            absX <<= shift;
            absY <<= shift;
            length = absX > absY ? absX + (absY >> 1) : absY + (absX >> 1);
        }
        else
        {
            absX >>= -shift;
            absY >>= -shift;
            length >>= -shift;
        }
        int correction = 65536 - (int) length;
        x = (int) absX;
        y = (int) absY;
        uint scaledX;
        uint scaledY;
        int step;
        // Casting the uint squared length to int wraps it to sum - 65536², so step stays positive
        // while the vector is shorter than 1.0. For (3, 4), the first pass gives (33792, 45056)
        // and raises correction from 24576 by 11781.
        do
        {
            scaledX = (uint) (x + (x * correction >> 16));
            scaledY = (uint) (y + (y * correction >> 16));
            step = -(int) (scaledX * scaledX + scaledY * scaledY) / 512;
            step = step * (65536 + correction >> 8) / 65536;
            correction += step;
        }
        while (step > 0);
        vector.X = signX < 0 ? -(int) scaledX : (int) scaledX;
        vector.Y = signY < 0 ? -(int) scaledY : (int) scaledY;
        length = (uint) (65536 + (int) (scaledX * absX + scaledY * absY) / 65536);
        // A positive shift is undone with round-to-nearest, a negative one by shifting back left.
        if (shift > 0)
            length = (uint) (((long) length + (1 << (shift - 1))) >> shift);
        else
            length <<= -shift;
        return length;
    }

    /// <summary>
    /// For a negative value, 0U - absValue recovers the magnitude from the reinterpreted bits, so
    /// -5 gives 5 and int.MinValue gives 2147483648.
    /// </summary>
    private static void ApplySign(int value, ref uint absValue, ref int sign)
    {
        if (value < 0)
        {
            absValue = 0U - absValue;
            sign = -sign;
        }
    }

    /// <summary>
    /// Returns the position of the highest set bit: 0 gives 0, 1 gives 1, 255 gives 8.
    /// </summary>
    private static int BitLength(uint value)
    {
        int count = 0;
        while (value > 0U)
        {
            value >>= 1;
            ++count;
        }
        return count;
    }

    /// <summary>
    /// Uses a 64-bit product and division, so it truncates toward zero: MulFix(98304, 65536) =
    /// 98304 and MulFix(-1, 1) = 0.
    /// </summary>
    private static int MulFix(int x, int y)
    {
        return (int) ((long) x * (long) y / 65536L);
    }

    /// <summary>
    /// A zero divisor saturates by the sign of x * y instead of throwing.
    /// </summary>
    private static int MulDiv(int x, int y, int divisor)
    {
        if (divisor == 0)
        {
            if (x * y < 0)
                return int.MinValue;
            return int.MaxValue;
        }
        return (int) ((long) x * (long) y / divisor);
    }

    /// <summary>
    /// Returns Clockwise when points.t is zero or less, and None for zero width or height or any
    /// bound beyond ±16777216. Coordinates are shifted right to about 14 bits per axis: maxX 20000
    /// and minX -100 OR to a 15-bit value, so x shifts by 1. The summed (dy)(x + prevX) gives
    /// CounterClockwise when positive, Clockwise when negative and None at zero.
    /// </summary>
    private static Outcome GetOrientation(PointSet points)
    {
        int area = 0;
        if (points.t <= 0)
            return Outcome.Clockwise;
        Bounds2 bounds = PathSolver.GetBounds(points);
        if (bounds.d == bounds.c || bounds.v == bounds.t)
            return Outcome.None;
        if (bounds.d < -16777216.0 || bounds.v < -16777216.0 || bounds.c > 16777216.0 || bounds.t > 16777216.0)
            return Outcome.None;
        int shiftX = PathSolver.BitLength((uint) ((int) Math.Abs(bounds.c) | (int) Math.Abs(bounds.d))) - 14;
        shiftX = Math.Max(shiftX, 0);
        int shiftY = PathSolver.BitLength((uint) (bounds.t - bounds.v)) - 14;
        shiftY = Math.Max(shiftY, 0);
        double[] xs = points.n;
        double[] ys = points.B;
        int first = 0;
        for (int contour = 0; contour < points.dsv; ++contour)
        {
            int last = points.dsw[contour];
            Point2 previous;
            // Starting from the contour's last point includes the closing edge back to its first
            // point.
            previous.X = (int) xs[last] >> shiftX;
            previous.Y = (int) ys[last] >> shiftY;
            for (int index = first; index <= last; ++index)
            {
                Point2 current;
                current.X = (int) xs[index] >> shiftX;
                current.Y = (int) ys[index] >> shiftY;
                area = PathSolver.Add(area, PathSolver.Multiply(current.Y - previous.Y, current.X + previous.X));
                previous = current;
            }
            first = last + 1;
        }
        if (area > 0)
            return Outcome.CounterClockwise;
        if (area < 0)
            return Outcome.Clockwise;
        return Outcome.None;
    }

    private static int Add(int x, int y)
    {
        return x + y;
    }

    private static int Multiply(int x, int y)
    {
        return x * y;
    }

    /// <summary>
    /// Stores min x in d, max x in c, min y in v and max y in t, scanning indices 0 to points.t -
    /// 1; when points.t is 0, all four are 0.
    /// </summary>
    private static Bounds2 GetBounds(PointSet points)
    {
        Bounds2 bounds = new Bounds2();
        double minX;
        double minY;
        double maxX;
        double maxY;
        if (points.t == 0)
        {
            minX = 0.0;
            minY = 0.0;
            maxX = 0.0;
            maxY = 0.0;
        }
        else
        {
            double[] xs = points.n;
            double[] ys = points.B;
            minX = maxX = xs[0];
            minY = maxY = ys[0];
            for (int index = 1; index < points.t; ++index)
            {
                double x = xs[index];
                if (x < minX)
                    minX = x;
                if (x > maxX)
                    maxX = x;
                double y = ys[index];
                if (y < minY)
                    minY = y;
                if (y > maxY)
                    maxY = y;
            }
        }
        bounds.d = minX;
        bounds.c = maxX;
        bounds.v = minY;
        bounds.t = maxY;
        return bounds;
    }

    /// <summary>
    /// Holds integer coordinate deltas or, after Normalize, 16.16 unit vector parts.
    /// </summary>
    private struct Point2
    {
        public int X;
        public int Y;
    }
}
