/*
 * Decodes delta-coded pixels, where each source byte is added to the previous pixel's channel
 * modulo 256, and turns premultiplied colour back into straight ARGB ints. The running channel
 * values live in fields across calls, so WritePixels and CopyPixels can process a row in several
 * pieces and stay consistent. CopyPixels advances the same running values without writing output.
 * BeginRow zeroes them, so each row's first pixel is its own absolute value.
 */
using SelneNo;

internal sealed class DeltaRowDecoder : PremultipliedRowDecoder
{
    /// <summary>
    /// Channel values of the last decoded pixel; each new pixel's source bytes are added to these.
    /// </summary>
    private byte lastRed;
    private byte lastGreen;
    private byte lastBlue;
    private byte lastAlpha;

    public DeltaRowDecoder(int width, int height, int bitsPerPixel, Rectangle bounds)
        : base(width, height, bitsPerPixel, bounds)
    {
    }

    protected override void WritePixels(object destination, ref int destinationIndex, byte[] source, int sourceOffset, int sourceLength, int pixelCount)
    {
        int[] pixels = (int[])destination;
        int red = lastRed;
        int green = lastGreen;
        int blue = lastBlue;
        int alpha = lastAlpha;

        for (int i = 0; i < pixelCount; i++)
        {
            // The byte casts wrap the sum modulo 256: a previous value of 250 plus a delta of 10
            // gives 4. Source bytes are read in red, green, blue, alpha order at offsets 0 to 3.
            alpha = (byte)(source[sourceOffset + 3] + alpha);
            red = (byte)(source[sourceOffset] + red);
            green = (byte)(source[sourceOffset + 1] + green);
            blue = (byte)(source[sourceOffset + 2] + blue);

            // Un-premultiplies: with alpha 128 the scale is 255/128 ≈ 1.992, so red 64 becomes
            // (int)(127.5 + 0.5) = 128. Zero alpha leaves the scale at 0 and yields black.
            double scale = 0d;
            if (alpha != 0)
            {
                scale = 255d / alpha;
            }

            int r = (int)(red * scale + 0.5);
            int g = (int)(green * scale + 0.5);
            int b = (int)(blue * scale + 0.5);
            // A premultiplied channel larger than alpha scales past 255, so each channel is
            // clamped.
            if (r > 255)
            {
                r = 255;
            }

            if (g > 255)
            {
                g = 255;
            }

            if (b > 255)
            {
                b = 255;
            }

            pixels[destinationIndex++] = (alpha << 24) | (r << 16) | (g << 8) | b;
            sourceOffset += bytesPerPixel;
        }

        // Saved so that the next call continues from this pixel.
        lastRed = (byte)red;
        lastGreen = (byte)green;
        lastBlue = (byte)blue;
        lastAlpha = (byte)alpha;
    }

    protected override void CopyPixels(byte[] source, int sourceOffset, int sourceLength, int pixelCount)
    {
        int red = lastRed;
        int green = lastGreen;
        int blue = lastBlue;
        int alpha = lastAlpha;

        for (int i = 0; i < pixelCount; i++)
        {
            // Same accumulation as WritePixels, so later pixels decode correctly even though these
            // produce no output.
            alpha = (byte)(source[sourceOffset + 3] + alpha);
            red = (byte)(source[sourceOffset] + red);
            green = (byte)(source[sourceOffset + 1] + green);
            blue = (byte)(source[sourceOffset + 2] + blue);
            sourceOffset += bytesPerPixel;
        }

        lastRed = (byte)red;
        lastGreen = (byte)green;
        lastBlue = (byte)blue;
        lastAlpha = (byte)alpha;
    }

    protected override void BeginRow()
    {
        lastAlpha = 0;
        lastRed = 0;
        lastGreen = 0;
        lastBlue = 0;
    }
}
