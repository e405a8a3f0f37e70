/// <summary>
/// Expands 1-bit-per-pixel rows into palette colors, one bit per pixel MSB first. The region's left
/// edge sets a bit offset into each row's first byte.
/// </summary>
internal sealed class IndexedPixelReader : BitmapCodecBase
{
    public IndexedPixelReader(BitmapInfoHeader header, ByteSource source, ColorPalette3 palette, DecodeOptions options)
        : base(header, source, palette, options)
    {
    }

    public override void ReadPixelRows(int[] pixels, byte[] data, ImageRegion region, int stride)
    {
        if (this.GetColorPalette() == null)
        {
            throw new System.NotSupportedException(ResourceStrings.GetString(-1405869426));
        }

        int x;
        for (int y = 0; y < region.GetHeight(); y++)
        {
            int shift;
            int rowStart = region.GetWidth() * y;
            int dataRowStart = stride * y;
            x = 0;
            // The row's first pixel sits at bit left % 8 of its first byte.
            int bitOffset = region.GetLeft() % 8;
            for (; x < region.GetWidth(); x++)
            {
                int byteIndex = dataRowStart + (x + bitOffset) / 8;
                // Example: bitOffset 3 and x = 6 give byte (6 + 3) / 8 = 1, and shift 7 − 6 − 3 =
                // −2, wrapped to 6, which is bit 1 from the MSB.
                shift = 7 - x % 8 - bitOffset;
                if (shift < 0)
                {
                    shift += 8;
                }

                int index = data[byteIndex] >> shift & 1;
                int color = this.GetColorPalette().GetColor(index);
                pixels[rowStart + x] = color;
            }
        }
    }
}
