/// <summary>
/// Passes pixels to a wrapped converter, converting between 32bpp and 64bpp samples as needed.
/// </summary>
internal sealed class WideArgbAdapter : BitPackedCodecBase, BitCursor, IRegionMapper
{
    /// <summary>
    /// An inner <see cref="IRegionMapper"/>.
    /// </summary>
    private readonly IRegionMapper wrapped;

    /// <summary>
    /// Initializes a new instance of the <see cref="WideArgbAdapter" /> class.
    /// </summary>
    /// <param name="wrappedConverter">
    /// The wrapped converter.
    /// </param>
    public WideArgbAdapter(IRegionMapper wrappedConverter)
    {
        this.wrapped = wrappedConverter;
    }

    /// <summary>
    /// Converts samples with 16 bits per channel in 64-bit integers into 32bpp ARGB format.
    /// </summary>
    public static int[] ToArgbInts(long[] rgb)
    {
        // variables
        int[] argb = new int[rgb.Length];

        // convert
        PackLongsToArgb(rgb, 0, argb, 0, rgb.Length);

        return argb;
    }

    /// <summary>
    /// Converts samples with 16 bits per channel in 64-bit integers into 32bpp ARGB format.
    /// </summary>
    public static int[] PackLongsToArgb(long[] rgb, int rgbIndex, int[] argb, int argbIndex, int count)
    {
        // variables
        byte[] bytes = new byte[8];
        int packed, ib, ia;
        long wideValue;
        byte alpha, red, green, blue;

        // iterate
        for (int i = rgbIndex; i < rgbIndex + count; i++)
        {
            // split the value into bytes
            wideValue = rgb[i];
            ib = 0;
            // The 64-bit value holds alpha, red, green and blue as 16 bits each, from the high end
            // to the low end.
            bytes[ib++] = (byte)(wideValue >> 56);
            bytes[ib++] = (byte)(wideValue >> 48);
            bytes[ib++] = (byte)(wideValue >> 40);
            bytes[ib++] = (byte)(wideValue >> 32);
            bytes[ib++] = (byte)(wideValue >> 24);
            bytes[ib++] = (byte)(wideValue >> 16);
            bytes[ib++] = (byte)(wideValue >> 8);
            bytes[ib++] = (byte)wideValue;

            // scale each channel from 0..65535 to 0..255
            ia = 0;
            // Each 16-bit channel is scaled to 8 bits with rounding; for example 32768 * 255 /
            // 65535 = 127.5, plus 0.5 gives 128.
            alpha = (byte)((((bytes[ia++] << 8) + bytes[ia++]) * (255.0 / 65535.0)) + 0.5);
            red = (byte)((((bytes[ia++] << 8) + bytes[ia++]) * (255.0 / 65535.0)) + 0.5);
            green = (byte)((((bytes[ia++] << 8) + bytes[ia++]) * (255.0 / 65535.0)) + 0.5);
            blue = (byte)((((bytes[ia++] << 8) + bytes[ia++]) * (255.0 / 65535.0)) + 0.5);

            // set ARGB
            packed = (alpha << 24) | (red << 16) | (green << 8) | (blue);
            argb[argbIndex++] = packed;
        }

        // The filled argb array is returned so that calls can be chained.
        return argb;
    }

    /// <summary>
    /// Converts <see cref="int"/> samples in 32bpp ARGB format into <see cref="long"/> samples with 16 bits per channel.
    /// </summary>
    public static long[] ToWideLongs(int[] argb)
    {
        // variables
        int cob = argb.Length;
        long[] rgb = new long[cob];
        long alpha, red, green, blue;

        // iterate
        for (int i = 0; i < cob; i++)
        {
            // get ARGB
            int color = argb[i];
            // Multiplying by 257 repeats the byte in both halves of 16 bits, so 0xFF becomes
            // 0xFFFF and 0x80 becomes 0x8080; the narrowing above maps these back exactly.
            alpha = ((byte)(color >> 24) * 257);
            red = ((byte)(color >> 16) * 257);
            green = ((byte)(color >> 8) * 257);
            blue = ((byte)color * 257);

            // The channels are longs, so shifting by 48 and 32 keeps all 64 bits.
            rgb[i] = (alpha << 48) | (red << 32) | (green << 16) | (blue);
        }

        return rgb;
    }

    /// <summary>
    /// Passes 32bpp ARGB pixels on to the wrapped converter.
    /// </summary>
    ///
    /// <param name="bitmapData">
    /// The bitmap data.
    /// </param>
    ///
    /// <param name="sourceColors">
    /// The source colors.
    /// </param>
    ///
    /// <param name="start">
    /// The start extent.
    /// </param>
    ///
    /// <param name="end">
    /// The end extent.
    /// </param>
    public void MapRegion(
        ImageRegion bitmapData,
        int[] sourceColors,
        Extent start,
        Extent end)
    {
        // A wrapped target that accepts 16-bit channels gets widened data; any other target gets
        // the 32-bit pixels unchanged.
        if (((object)wrapped) is BitCursor)
        {

            // variables
            long[] colors64 = ToWideLongs(sourceColors);
            ((BitCursor)((object)wrapped)).WritePixelsWide(
                bitmapData,
                colors64,
                start,
                end);
        }
        else
        {
            wrapped.MapRegion(
                bitmapData,
                sourceColors,
                start,
                end);
        }
    }

    /// <summary>
    /// Passes pixels with 16 bits per channel on to the wrapped converter.
    /// </summary>
    ///
    /// <param name="bitmapData">
    /// The bitmap data.
    /// </param>
    ///
    /// <param name="sourceColors">
    /// The source colors.
    /// </param>
    ///
    /// <param name="start">
    /// The start extent.
    /// </param>
    ///
    /// <param name="end">
    /// The end extent.
    /// </param>
    public void WritePixelsWide(
        ImageRegion bitmapData,
        long[] sourceColors,
        Extent start,
        Extent end)
    {
        // Narrowing happens only when the wrapped target cannot take 16-bit channels, and it loses
        // the low byte of each channel.
        if (((object)wrapped) is BitCursor)
        {
            ((BitCursor)((object)wrapped)).WritePixelsWide(
                bitmapData,
                sourceColors,
                start,
                end);
        }
        else
        {
            // variables
            int[] colors32 = ToArgbInts(sourceColors);
            wrapped.MapRegion(
                bitmapData,
                colors32,
                start,
                end);
        }
    }
}
