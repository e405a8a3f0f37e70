/// <summary>
/// Converts packed RGB source bytes into 32-bit ARGB integers. Each pixel's first three bytes
/// become red, green and blue, and alpha is always 0xFF. The offset advances by bitsPerPixel / 8,
/// so any extra bytes in wider pixels are skipped.
/// </summary>
internal sealed class Rgb24Decoder : PixelDecoderBase
{
    private readonly int bytesPerPixel;

    /// <summary>Initializes a new instance of the <see cref="Rgb24Decoder" /> class.</summary>
    public Rgb24Decoder(int bitsPerPixel, int width, int height, IntRect bounds)
        : base(bitsPerPixel, width, height, bounds)
    {
        this.bytesPerPixel = bitsPerPixel / 8;
    }

    protected override void DecodeRgb24(object destination, ref int index, byte[] source, int offset, int line, int count)
    {
        for (var i = 0; i < count; i++)
        {
            var num = source[offset] << 16;
            var num2 = source[offset + 1] << 8;
            var num3 = source[offset + 2];
            // Example: bytes 0x12, 0x34, 0x56 give 0xFF123456, which is negative once cast to int.
            var num4 = (int)(0xFF000000u | (uint)num | (uint)num2 | (uint)num3);

            ((int[])destination)[index++] = num4;
            offset += this.bytesPerPixel;
        }
    }
}
