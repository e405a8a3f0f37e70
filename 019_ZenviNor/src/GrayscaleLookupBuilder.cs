/// <summary>
/// Builds a 256-entry table that maps every possible packed byte to gray bytes for the pixels it
/// holds, first pixel taken from the high bits. Each palette color becomes luminance 0.2126R +
/// 0.7152G + 0.0722B, truncated and written three times. For example, with 2 bits per pixel, pixel
/// 0 uses i &gt;&gt; 6 and pixel 3 uses i &gt;&gt; 0.
/// </summary>
internal sealed class GrayscaleLookupBuilder : PaletteBuilderBase
{
    public GrayscaleLookupBuilder() { }
    protected override byte[][] BuildLookup(int[] palette)
    {
        byte[][] ret = new byte[256][];
        int size = ChannelCount * PixelsPerByte;
        for (int i = 0; i < 256; ++i)
        {
            ret[i] = new byte[size];
            int index = 0;
            for (int j = 0; j < PixelsPerByte; ++j)
            {
                int rgb = palette[(i >> 8 - (j + 1) * BitsPerPixel) & PixelMask];
                byte r = (byte)(rgb >> 16);
                byte g = (byte)(rgb >> 8);
                byte b = (byte)(rgb);
                var value = (byte)(0.2126 * r + 0.7152 * g + 0.0722 * b);
                ret[i][index++] = value;
                ret[i][index++] = value;
                ret[i][index++] = value;
            }
        }
        return ret;
    }
}
