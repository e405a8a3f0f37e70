/// <summary>
/// Decodes pixels stored as 16-bit red, green and blue differences by adding each sample to a
/// running total, then scaling the totals to 8 bits and packing them as opaque ARGB integers. The
/// totals live in fields, so they carry over from one ConvertPixels or Accumulate call to the next
/// until ResetAccumulator zeroes them. Accumulate moves the totals forward without producing any
/// output.
/// </summary>
internal sealed class RgbBlockDecoder : PixelDecoderBase
{
    private readonly int bytesPerPixel;
    private readonly bool isLittleEndian;
    private int red;
    private int green;
    private int blue;

    public RgbBlockDecoder(int bitsPerPixel, int width, int height, IntRect bounds, ByteOrder byteOrder)
      : base(bitsPerPixel, width, height, bounds)
    {
        // Stride between pixels in data; 48 bits gives 6, which matches the three 2-byte samples
        // read for each pixel.
        this.bytesPerPixel = bitsPerPixel / 8;
        this.isLittleEndian = byteOrder == ByteOrder.LittleEndian;
    }

    protected override void ConvertPixels(object target, ref int position, byte[] data, int offset, int index, int count)
    {
        // These are working copies of the running totals, written back after the loop so that the
        // next call continues from the last pixel.
        int[] pixels = (int[])target;
        int red = this.red;
        int green = this.green;
        int blue = this.blue;
        int step = this.bytesPerPixel;
        bool littleEndian = this.isLittleEndian;
        // Maps 0..65535 onto 0..255, so that after rounding 65535 gives 255 and 32768 gives 128.
        float scale = 0.0038910506f;
        for (int i = 0; i < count; ++i)
        {
            int deltaRed;
            int deltaGreen;
            int deltaBlue;
            if (littleEndian)
            {
                // Little-endian input puts the low byte first, so the bytes 0x34 0x12 give 0x1234,
                // while big-endian input reads the same pair as 0x3412.
                deltaRed = (int)data[offset + 1] << 8 | (int)data[offset];
                deltaGreen = (int)data[offset + 3] << 8 | (int)data[offset + 2];
                deltaBlue = (int)data[offset + 5] << 8 | (int)data[offset + 4];
            }
            else
            {
                deltaRed = (int)data[offset] << 8 | (int)data[offset + 1];
                deltaGreen = (int)data[offset + 2] << 8 | (int)data[offset + 3];
                deltaBlue = (int)data[offset + 4] << 8 | (int)data[offset + 5];
            }
            // Addition binds tighter than &, so the sum wraps modulo 65536; for example, 65000
            // plus 1000 becomes 464.
            red = red + deltaRed & (int)ushort.MaxValue;
            green = green + deltaGreen & (int)ushort.MaxValue;
            blue = blue + deltaBlue & (int)ushort.MaxValue;
            int red8 = (int)(red * scale + 0.5f);
            int green8 = (int)(green * scale + 0.5f);
            int blue8 = (int)(blue * scale + 0.5f);
            if (red8 > (int)byte.MaxValue)
                red8 = (int)byte.MaxValue;
            if (green8 > (int)byte.MaxValue)
                green8 = (int)byte.MaxValue;
            if (blue8 > (int)byte.MaxValue)
                blue8 = (int)byte.MaxValue;
            // Setting the top byte to all ones gives alpha 255, and red, green and blue fill the
            // three lower bytes.
            int pixel = -16777216 | red8 << 16 | green8 << 8 | blue8;
            pixels[position++] = pixel;
            offset += step;
        }
        this.red = red;
        this.green = green;
        this.blue = blue;
    }

    /// <summary>
    /// Uses the same byte parsing and wrapping as ConvertPixels, so pixels that are skipped still
    /// shift the totals used for later ones.
    /// </summary>
    protected override void Accumulate(byte[] data, int offset, int index, int count)
    {
        bool littleEndian = this.isLittleEndian;
        int red = this.red;
        int green = this.green;
        int blue = this.blue;
        for (int i = 0; i < count; ++i)
        {
            int deltaRed;
            int deltaGreen;
            int deltaBlue;
            if (littleEndian)
            {
                deltaRed = (int)data[offset + 1] << 8 | (int)data[offset];
                deltaGreen = (int)data[offset + 3] << 8 | (int)data[offset + 2];
                deltaBlue = (int)data[offset + 5] << 8 | (int)data[offset + 4];
            }
            else
            {
                deltaRed = (int)data[offset] << 8 | (int)data[offset + 1];
                deltaGreen = (int)data[offset + 2] << 8 | (int)data[offset + 3];
                deltaBlue = (int)data[offset + 4] << 8 | (int)data[offset + 5];
            }
            red = red + deltaRed & (int)ushort.MaxValue;
            green = green + deltaGreen & (int)ushort.MaxValue;
            blue = blue + deltaBlue & (int)ushort.MaxValue;
            offset += this.bytesPerPixel;
        }
        this.red = red;
        this.green = green;
        this.blue = blue;
    }

    /// <summary>
    /// With the totals at zero, the next pixel's delta becomes its absolute value.
    /// </summary>
    protected override void ResetAccumulator()
    {
        this.red = 0;
        this.green = 0;
        this.blue = 0;
    }
}
