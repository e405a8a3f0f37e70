/// <summary>
/// Decodes 48 bits per pixel RGB data with 16 bits per channel stored as horizontal differences.
/// </summary>
internal sealed class Rgb48Decoder : PixelDecoderBase
{
    /// <summary>
    /// Rebuilds 16-bit-per-channel RGB samples that are stored as horizontal differences by adding
    /// each raw value to a per-channel running sum kept modulo 65536. WriteRow scales each rebuilt
    /// sample to 8 bits and writes opaque ARGB ints. WriteBytes advances the same sums but writes
    /// nothing. The sums live in r, g and b, so they carry over between calls until BeginRun sets
    /// them back to zero.
    /// </summary>
    readonly int bytesPerPixel;
    readonly bool littleEndian;
    int r;
    int g;
    int b;

    public Rgb48Decoder(int bitsPerPixel, int width, int stride, BlockRegion region, ByteOrder byteOrder)
        : base(bitsPerPixel, width, stride, region)
    {
        // The step between samples in rgb, e.g. 48 bits gives 6; each sample still reads exactly
        // six bytes from its start.
        bytesPerPixel = bitsPerPixel / 8;

        littleEndian = byteOrder == ByteOrder.LittleEndian;
    }

    protected override void WriteRow(object data, ref int x, byte[] rgb, int rgbOffset, int rgbBytesPerPixel, int sampleCount)
    {
        // The caller must pass an int array here, or this cast throws.
        var destination = (int[])data;

        int rRunningSum = r;
        int gRunningSum = g;
        int bRunningSum = b;
        int bytesPerPixel = this.bytesPerPixel;
        bool littleEndian = this.littleEndian;

        // Maps the 0..65535 range onto 0..255.
        float sampleRatio = 255f / 65535f;

        for (int i = 0; i < sampleCount; ++i)
        {
            int rRawSample;
            int gRawSample;
            int bRawSample;

            if (littleEndian)
            {
                rRawSample = (rgb[rgbOffset + 1] << 8) | (rgb[rgbOffset + 0]);
                gRawSample = (rgb[rgbOffset + 3] << 8) | (rgb[rgbOffset + 2]);
                bRawSample = (rgb[rgbOffset + 5] << 8) | (rgb[rgbOffset + 4]);
            }
            else
            {
                rRawSample = (rgb[rgbOffset + 0] << 8) | (rgb[rgbOffset + 1]);
                gRawSample = (rgb[rgbOffset + 2] << 8) | (rgb[rgbOffset + 3]);
                bRawSample = (rgb[rgbOffset + 4] << 8) | (rgb[rgbOffset + 5]);
            }

            // The mask wraps the sum to 16 bits, e.g. 65000 + 1000 = 66000 becomes 464.
            rRunningSum = (rRunningSum + rRawSample) & 0xFFFF;
            gRunningSum = (gRunningSum + gRawSample) & 0xFFFF;
            bRunningSum = (bRunningSum + bRawSample) & 0xFFFF;

            // Adding 0.5 before truncation rounds to nearest, e.g. 32768 gives 127.50 + 0.5, which
            // yields 128, and 65535 gives 255.
            int red = (int)((rRunningSum * sampleRatio) + 0.5f);
            int green = (int)((gRunningSum * sampleRatio) + 0.5f);
            int blue = (int)((bRunningSum * sampleRatio) + 0.5f);

            // Guards against float rounding pushing a channel past 255.
            if (red > 255)
            {
                red = 255;
            }

            if (green > 255)
            {
                green = 255;
            }

            if (blue > 255)
            {
                blue = 255;
            }

            // Alpha is always 0xFF, so every pixel is opaque.
            int argb = unchecked((int)0xFF000000) | (red << 16) | (green << 8) | blue;

            destination[x++] = argb;

            rgbOffset += bytesPerPixel;
        }

        // Stored back so the next call continues the same differencing chain.
        r = rRunningSum;
        g = gRunningSum;
        b = bRunningSum;
    }

    /// <summary>
    /// Consumes samples only to keep the running sums in step with the data, so a later WriteRow
    /// decodes correctly.
    /// </summary>
    protected override void WriteBytes(byte[] rgb, int rgbOffset, int byteCount, int sampleCount)
    {
        int rRunningSum = r;
        int gRunningSum = g;
        int bRunningSum = b;
        int bytesPerPixel = this.bytesPerPixel;
        bool littleEndian = this.littleEndian;

        for (int i = 0; i < sampleCount; ++i)
        {
            int rRawSample;
            int gRawSample;
            int bRawSample;

            if (littleEndian)
            {
                rRawSample = (rgb[rgbOffset + 1] << 8) | (rgb[rgbOffset + 0]);
                gRawSample = (rgb[rgbOffset + 3] << 8) | (rgb[rgbOffset + 2]);
                bRawSample = (rgb[rgbOffset + 5] << 8) | (rgb[rgbOffset + 4]);
            }
            else
            {
                rRawSample = (rgb[rgbOffset + 0] << 8) | (rgb[rgbOffset + 1]);
                gRawSample = (rgb[rgbOffset + 2] << 8) | (rgb[rgbOffset + 3]);
                bRawSample = (rgb[rgbOffset + 4] << 8) | (rgb[rgbOffset + 5]);
            }

            rRunningSum = (rRunningSum + rRawSample) & 0xFFFF;
            gRunningSum = (gRunningSum + gRawSample) & 0xFFFF;
            bRunningSum = (bRunningSum + bRawSample) & 0xFFFF;

            rgbOffset += bytesPerPixel;
        }

        r = rRunningSum;
        g = gRunningSum;
        b = bRunningSum;
    }

    protected override void BeginRun()
    {
        r = 0;
        g = 0;
        b = 0;
    }
}
