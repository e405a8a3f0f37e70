/*
 * Converts between floats and a 32-bit fixed-point form with a signed 8-bit integer part and 24
 * fraction bits, and between PointF and Point through that form. The point helpers pass Y before X
 * to the target constructor. ConvertAll applies the converter to each item in order and returns an
 * array, which is empty for empty input.
 */
using System;
using System.Collections.Generic;
using ZenviNor;

[StringValue]
internal static class FixedPointCodec
{
    private static Point ToFixedPoint(PointF point)
    {
        return new Point(ToFixed(point.Y), ToFixed(point.X));
    }

    private static PointF FromFixedPoint(Point point)
    {
        return new PointF(FromFixed(point.Y), FromFixed(point.X));
    }

    /// <summary>
    /// Stores the floor in the top 8 bits and the non-negative remainder in 24 fraction bits. For
    /// example, 0.5 gives 0x007FFFFF and 1.5 gives 0x017FFFFF.
    /// </summary>
    internal static int ToFixed(float value)
    {
        int integerPart = (int)Math.Floor(value);
        int fraction = (int)(1.6777215E+07f * (value - integerPart));
        // XOR acts as OR here because the shifted integer part has its low 24 bits clear.
        return (integerPart << 24) ^ fraction;
    }

    internal static float FromFixed(int value)
    {
        // The arithmetic shift keeps the sign. For example, -0.25 encodes as 0xFFBFFFFF, which
        // gives -1 here and 0.75 below, so the result is -0.25 again.
        int integerPart = value >> 24;
        float fraction = (float)(value & 0x00FFFFFF) / 1.6777215E+07f;
        return (float)integerPart + fraction;
    }

    private static T2[] ConvertAll<T1, T2>(IEnumerable<T1> items, ValueConverter5<T1, T2> converter)
    {
        T1 current = default;
        List<T2> list = new List<T2>();
        foreach (T1 item in items)
        {
            current = item;
            list.Add(converter(current));
        }

        return list.ToArray();
    }
}
