/// <summary>
/// Raster loader for 24-bit RGB: it writes ARGB ints out as three bytes each, fills RGB rows back
/// into the pixel array, and recognizes its streams through StreamUtil.IsFormatTwo.
/// </summary>
internal sealed class RgbPixelFormatLoader : RasterImageLoader2
{
    public RgbPixelFormatLoader(System.IO.Stream stream, SelneNo.LoadOptions options, SelneNo.Rectangle bounds, bool flag)
        : base(stream, options, bounds, flag)
    {
    }

    [System.Runtime.CompilerServices.SpecialName]
    protected override SelneNo.PixelDataFormat GetPixelFormat()
    {
        return SelneNo.PixelDataFormat.Rgb24Bpp;
    }

    /// <summary>
    /// Writes from offset 0 of the given buffer, so the buffer must hold 3*count bytes; alpha is
    /// dropped.
    /// </summary>
    protected override byte[] FillBuffer(int[] pixels, int start, int count, byte[] buffer)
    {
        byte[] result = buffer;
        int position = 0;
        for (int i = start; i < start + count; i++)
        {
            int pixel = pixels[i];
            result[position++] = (byte)(pixel >> 16);
            result[position++] = (byte)(pixel >> 8);
            result[position++] = (byte)pixel;
        }

        return result;
    }

    protected override bool CanLoad(System.IO.Stream stream)
    {
        return StreamUtil.IsFormatTwo(stream);
    }

    protected override void ConvertRgb24Row(int[] pixels, int index, byte[] row)
    {
        int channels = PixelFormat.ChannelsCount;
        int position = 0;
        while (position < row.Length)
        {
            // The target pixel keeps its existing alpha byte and only red, green and blue are
            // replaced; three bytes are read at each step, so the row must hold them at every
            // position reached.
            pixels[index] = pixels[index] & -16777216 | row[position] << 16 | row[position + 1] << 8 | row[position + 2];
            index++;
            position += channels;
        }
    }
}
