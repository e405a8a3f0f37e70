/// <summary>
/// Decodes YCbCr samples into opaque ARGB pixels.
/// </summary>
internal sealed class ArgbPixelDecoder : PixelDecoder2
{
    /// <summary>
    /// Source of the samples DecodePixels reads. Feed passes input to it and Finish resets it.
    /// </summary>
    private readonly ChunkReader reader;

    public ArgbPixelDecoder(int width, int height, int depth, BlockRegion region, DecodeOptions options, ChunkReader reader)
        : base(width, height, depth, region, options)
    {
        this.reader = reader;
    }

    /// <summary>
    /// Fills count pixels of the int[] destination from position, advancing position once per
    /// pixel. offset moves through data as each sample is read.
    /// </summary>
    protected override void DecodePixels(object destination, ref int position, byte[] data, int offset, int length, int count)
    {
        int[] pixels = (int[])destination;
        int[] table = this.ConversionTable;
        for (int i = 0; i < count; i++)
        {
            byte[] sample = this.reader.Read(data, ref offset);
            byte luma = sample[0];
            byte blueDifference = sample[1];
            byte redDifference = sample[2];
            // ConversionTable is used as seven 256-entry segments, at offsets 0 to 1536, each
            // indexed by one component. The summed entries are shifted right 16 to give a channel
            // value.
            int red = (table[luma] + table[redDifference + 768]) >> 16;
            int green = (table[luma + 256] + table[blueDifference + 1024] + table[redDifference + 1280]) >> 16;
            int blue = (table[luma + 512] + table[blueDifference + 1536]) >> 16;
            // The table sums can fall outside a byte, so each channel is clamped to 0..255.
            if (red < 0)
            {
                red = 0;
            }
            else if (red > 255)
            {
                red = 255;
            }

            if (green < 0)
            {
                green = 0;
            }
            else if (green > 255)
            {
                green = 255;
            }

            if (blue < 0)
            {
                blue = 0;
            }
            else if (blue > 255)
            {
                blue = 255;
            }

            red <<= 16;
            green <<= 8;
            // Alpha is fixed at 0xFF; for example red 255, green 128 and blue 0 pack to
            // 0xFFFF8000.
            pixels[position++] = unchecked((int)0xFF000000) | red | green | blue;
        }
    }

    protected override void Finish()
    {
        this.reader.Reset();
    }

    protected override void Feed(byte[] data, int offset, int length, int count)
    {
        this.reader.Feed(data, offset, length, count);
    }
}
