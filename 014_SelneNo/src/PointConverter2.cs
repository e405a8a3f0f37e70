using System;
using System.Collections.Generic;
using SelneNo;

/// <summary>
/// Wrapper.
/// </summary>
[Tag]
internal static class PointConverter2
{
    /// <summary>
    /// PointF to Point.
    /// </summary>
    /// <param name="point">PointF value. </param>
    /// <returns><see cref="Point"/> value.</returns>
    private static Point ToPoint(PointF point) => new Point(PackFloatToInt(point.Y), PackFloatToInt(point.X));

    /// <summary>
    /// Point to PointF.
    /// </summary>
    /// <param name="point">Point value. </param>
    /// <returns><see cref="PointF"/> value.</returns>
    private static PointF ToPointF(Point point) => new PointF(UnpackIntToFloat(point.Y), UnpackIntToFloat(point.X));

    /// <summary>
    /// Stores the floor of the value in the top 8 bits and a 24-bit fraction below it. For example,
    /// 0.5 gives 0 &lt;&lt; 24 ^ (int)(16777215 * 0.5) = 0x007FFFFF. The fraction is the
    /// non-negative remainder above the floor.
    /// </summary>
    internal static int PackFloatToInt(float value)
    {
        int colorPoint = 0;
        var integerPart = (int)Math.Floor(value);
        var floatPart = (int)(16777215f * (value - integerPart));
        colorPoint = (integerPart << 24) ^ floatPart;
        return colorPoint;
    }

    /// <summary>
    /// Reverses PackFloatToInt. The arithmetic shift recovers a signed integer part, and the low 24
    /// bits divided by 16777215 give the fraction. For example, 0x007FFFFF becomes about 0.5.
    /// </summary>
    internal static float UnpackIntToFloat(int value)
    {
        var result = 0f;
        var integerValue = value >> 24;
        var floatValue = (value & 0xFFFFFF) / 16777215f;
        result = integerValue + floatValue;
        return result;
    }

    /// <summary>
    /// Convert Collection.
    /// </summary>
    /// <typeparam name="T1">Source type.</typeparam>
    /// <typeparam name="T2">Result type.</typeparam>
    /// <param name="enumerable">Source enummerable.</param>
    /// <param name="converter">Converter.</param>
    /// <returns>Converted value.</returns>
    private static T2[] ConvertCollection<T1, T2>(IEnumerable<T1> enumerable, ItemPredicate<T1, T2> converter)
    {
        // Maps each item in order. An empty source yields an empty array, never null.
        var temp = default(T1);
        var result = new List<T2>();
        foreach (var item in enumerable)
        {
            temp = item;
            result.Add(converter(temp));
        }

        return result.ToArray();
    }

    /// <summary>
    /// Delegate instances that adapt ToPoint and ToPointF to ConvertCollection.
    /// </summary>
    private static class PointConverters
    {
        /// <summary>
        /// PointF to Point convert function.
        /// </summary>
        public static ItemPredicate<PointF, Point> PointFToPointConverter = input => ToPoint(input);

        /// <summary>
        /// Point to PointF convert function.
        /// </summary>
        public static ItemPredicate<Point, PointF> PointToPointFConverter = input => ToPointF(input);
    }
}
