/// <summary>
/// Decodes pixels stored as running 16-bit sums of red, green and blue deltas. For each pixel it
/// reads three 16-bit values from six bytes in the configured byte order and adds each to its
/// running sum modulo 65536, so 65530 plus 10 gives 4. WriteRow packs the sums into a long with
/// 0xffff alpha in the top 16 bits and red, green and blue below, stores it at index and advances
/// index. WriteBytes advances the sums without writing anything. The sums carry across calls in
/// fields and are zeroed by BeginRun, and the input advances by bitsPerPixel/8 bytes per pixel.
/// </summary>
internal sealed class Rgb16DeltaDecoder : PixelDecoderBase
{
    private readonly int bytesPerPixel;

    private readonly bool littleEndian;

    private int red;

    private int green;

    private int blue;

    public Rgb16DeltaDecoder(int bitsPerPixel, int width, int height, BlockRegion region, ByteOrder byteOrder)
        : base(bitsPerPixel, width, height, region)
    {
        this.bytesPerPixel = bitsPerPixel / 8;
        this.littleEndian = byteOrder == ByteOrder.LittleEndian;
    }

    protected override void WriteRow(object target, ref int index, byte[] data, int offset, int unused, int count)
    {
        long[] pixels = (long[])target;

        int redSum = this.red, greenSum = this.green, blueSum = this.blue;
        int step = this.bytesPerPixel;
        bool little = this.littleEndian;
        for (int i = 0; i < count; i++)
        {
            int redDelta, greenDelta, blueDelta;
            if (little)
            {
                redDelta = (data[offset + 1] << 8) | data[offset];
                greenDelta = (data[offset + 3] << 8) | data[offset + 2];
                blueDelta = (data[offset + 5] << 8) | data[offset + 4];
            }
            else
            {
                redDelta = (data[offset] << 8) | data[offset + 1];
                greenDelta = (data[offset + 2] << 8) | data[offset + 3];
                blueDelta = (data[offset + 4] << 8) | data[offset + 5];
            }

            redSum = (redSum + redDelta) & 65535;
            greenSum = (greenSum + greenDelta) & 65535;
            blueSum = (blueSum + blueDelta) & 65535;
            pixels[index++] = unchecked((long)0xffff000000000000L) | ((long)redSum << 32) | ((long)greenSum << 16) | blueSum;
            offset += step;
        }

        this.red = redSum;
        this.green = greenSum;
        this.blue = blueSum;
    }

    protected override void WriteBytes(byte[] data, int offset, int unused, int count)
    {
        bool little = this.littleEndian;
        int redSum = this.red, greenSum = this.green, blueSum = this.blue;
        int step = this.bytesPerPixel;
        for (int i = 0; i < count; i++)
        {
            int redDelta, greenDelta, blueDelta;
            if (little)
            {
                redDelta = (data[offset + 1] << 8) | data[offset];
                greenDelta = (data[offset + 3] << 8) | data[offset + 2];
                blueDelta = (data[offset + 5] << 8) | data[offset + 4];
            }
            else
            {
                redDelta = (data[offset] << 8) | data[offset + 1];
                greenDelta = (data[offset + 2] << 8) | data[offset + 3];
                blueDelta = (data[offset + 4] << 8) | data[offset + 5];
            }

            redSum = (redSum + redDelta) & 65535;
            greenSum = (greenSum + greenDelta) & 65535;
            blueSum = (blueSum + blueDelta) & 65535;
            offset += step;
        }

        this.red = redSum;
        this.green = greenSum;
        this.blue = blueSum;
    }

    protected override void BeginRun()
    {
        this.red = 0;
        this.green = 0;
        this.blue = 0;
    }
}
