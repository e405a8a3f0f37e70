/*
 * Converts between float values and 32-bit fixed-point ints with 8 integer bits and 24 fraction
 * bits. The point helpers pass the converted Y value as the first constructor argument.
 */
using System;
using System.Collections.Generic;
using SelneNo;

[Label]
internal static class PointFixedPointConverter
{
    private static Point ToFixedPoint(PointF point)
    {
        return new Point(ToFixed(point.Y), ToFixed(point.X));
    }

    private static PointF FromFixedPoint(Point point)
    {
        return new PointF(FromFixed(point.Y), FromFixed(point.X));
    }

    internal static int ToFixed(float value)
    {
        int integerPart = (int)Math.Floor(value);
        // The integer part is the floor; the non-negative remainder is scaled by 16777215 into the
        // low 24 bits.
        int fraction = (int)(16777215f * (value - integerPart));
        // Example: -0.25 floors to -1 with remainder 0.75, which gives fraction 12582911 and the
        // result -4194305. Integer parts outside -128 to 127 lose their high bits in the shift.
        return integerPart << 24 ^ fraction;
    }

    internal static float FromFixed(int value)
    {
        // The arithmetic shift keeps the sign, so -4194305 gives -1 plus 0.75, which is -0.25.
        int integerPart = value >> 24;
        // The low 24 bits are scaled by 16777215.
        float fraction = (value & 16777215) / 16777215f;
        return integerPart + fraction;
    }

    private static T2[] ConvertAll<T1, T2>(IEnumerable<T1> items, Selector<T1, T2> selector)
    {
        List<T2> result = new List<T2>();
        foreach (T1 item in items)
        {
            result.Add(selector.Invoke(item));
        }
        return result.ToArray();
    }
}
