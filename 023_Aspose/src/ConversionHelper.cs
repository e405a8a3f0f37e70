/// <summary>
/// Converts between offsets and extents and packs fractional numbers into integers.
/// </summary>
[Marker]
internal static class ConversionHelper
{
    /// <summary>
    /// Converts offsets to extents.
    /// </summary>
    /// <param name="offsets">The offsets to convert.</param>
    /// <returns>The resulting extents.</returns>
    public static Extent[] ToExtentArray(System.Collections.Generic.IEnumerable<Offset> offsets)
    {
        if (offsets == null)
        {
            throw new System.ArgumentNullException(ResourceStrings.GetString(-1405862646));
        }

        return ConversionHelper.ConvertAll<Offset, Extent>(offsets, ConversionHelper.ConverterCache.ToOdConverter ?? (ConversionHelper.ConverterCache.ToOdConverter = new Selector<Offset, Extent>(ConversionHelper.ToExtent)));
    }

    /// <summary>
    /// Converts extents to offsets.
    /// </summary>
    /// <param name="extents">The extents to convert.</param>
    /// <returns>The resulting offsets.</returns>
    public static Offset[] ToJdArray(System.Collections.Generic.IEnumerable<Extent> extents)
    {
        if (extents == null)
        {
            throw new System.ArgumentNullException(ResourceStrings.GetString(-1405862639));
        }

        return ConversionHelper.ConvertAll<Extent, Offset>(extents, ConversionHelper.ConverterCache.ToJdConverter ?? (ConversionHelper.ConverterCache.ToJdConverter = new Selector<Extent, Offset>(ConversionHelper.ToOffset)));
    }

    private static Extent ToExtent(Offset offset)
    {
        // X and Y change places here: the extent's first value is built from Y.
        return new Extent(ConversionHelper.PackFloat(offset.GetY()), ConversionHelper.PackFloat(offset.GetX()));
    }

    private static Offset ToOffset(Extent extent)
    {
        // The first extent value becomes the offset's first coordinate, so the swap in ToExtent
        // does not undo itself.
        return new Offset(ConversionHelper.UnpackFloat(extent.v()), ConversionHelper.UnpackFloat(extent.GetX()));
    }

    internal static int PackFloat(float value)
    {
        // The whole part goes into the top 8 bits, so only whole values from -128 to 127 keep
        // their sign and size.
        int whole = (int)System.Math.Floor((double)value);

        // The fraction is the non-negative remainder above the floor, so 0.5 packs to 0x7FFFFF and
        // 1.5 to 0x017FFFFF.
        int fraction = (int)(16777215f * (value - whole));
        return (whole << 24) ^ fraction;
    }

    internal static float UnpackFloat(int value)
    {
        int whole = value >> 24;
        // The low 24 bits are scaled back by 16777215, so 0x7FFFFF reads as about 0.5.
        float fraction = (value & 0xFFFFFF) / 16777215f;
        return whole + fraction;
    }

    private static T2[] ConvertAll<T1, T2>(System.Collections.Generic.IEnumerable<T1> items, Selector<T1, T2> converter)
    {
        System.Collections.Generic.List<T2> list = new System.Collections.Generic.List<T2>();
        foreach (T1 element in items)
        {
            list.Add(converter.Invoke(element));
        }

        return list.ToArray();
    }

    private static class ConverterCache
    {
        /// <summary>
        /// Each delegate is created on first use and reused afterwards.
        /// </summary>
        public static Selector<Offset, Extent> ToOdConverter;

        public static Selector<Extent, Offset> ToJdConverter;
    }
}
