using System;
using System.Collections.Generic;

[MarkerAttribute]
internal static class ArrayConverters
{
    public static PackedPoint[] ToGArray(IEnumerable<ControlPoint> points)
    {
        if (points == null)
        {
            throw new ArgumentNullException(ResourceCache.Lookup(596821339));
        }

        return ConvertAll<ControlPoint, PackedPoint>(points, ToPacked);
    }

    public static ControlPoint[] ToEArray(IEnumerable<PackedPoint> points)
    {
        if (points == null)
        {
            throw new ArgumentNullException(ResourceCache.Lookup(596821326));
        }

        return ConvertAll<PackedPoint, ControlPoint>(points, ToPoint);
    }

    private static PackedPoint ToPacked(ControlPoint point)
    {
        return new PackedPoint(PackFloat(point.v()), PackFloat(point.GetX()));
    }

    private static ControlPoint ToPoint(PackedPoint point)
    {
        return new ControlPoint(UnpackFloat(point.GetY()), UnpackFloat(point.GetX()));
    }

    /// <summary>
    /// The floored whole part goes in the top 8 bits and the non-negative remainder, scaled to 24
    /// bits, below it. Example: 0.5 packs to 8388607, and 2.5 packs to 41943039.
    /// </summary>
    internal static int PackFloat(float value)
    {
        int whole = (int)Math.Floor(value);
        int fraction = (int)(16777215f * (value - whole));
        return whole << 24 ^ fraction;
    }

    /// <summary>
    /// The arithmetic shift keeps the sign of the whole part. Example: 8388607 unpacks to about
    /// 0.5.
    /// </summary>
    internal static float UnpackFloat(int value)
    {
        int whole = value >> 24;
        float fraction = (value & 0xFFFFFF) / 16777215f;
        return whole + fraction;
    }

    /// <summary>
    /// Walks the sequence once. An empty input gives an empty array.
    /// </summary>
    private static TResult[] ConvertAll<TSource, TResult>(IEnumerable<TSource> items, Converter2<TSource, TResult> converter)
    {
        List<TResult> result = new List<TResult>();
        foreach (TSource item in items)
        {
            result.Add(converter(item));
        }

        return result.ToArray();
    }
}
