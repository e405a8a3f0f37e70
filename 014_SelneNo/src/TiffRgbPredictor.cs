/*
 * Decodes 16-bit-per-channel RGBA pixels stored as horizontal differences. Each channel's delta is
 * added to a running sum kept in fields, wrapping at 65536, so a row split across several calls
 * continues where the last call stopped. CopyPixels converts each sum to 8 bits and stores packed
 * ARGB ints. OnPixelRun advances the sums without writing output, and OnNewRow zeroes them so each
 * row starts again from zero.
 */
using SelneNo;
using SelneNo.FileFormats.Tiff.Enums;

internal sealed class TiffRgbPredictor : PackedPixelReader
{
    public TiffRgbPredictor(int bitsPerPixel, int firstSize, int secondSize, Rectangle bounds, TiffByteOrder byteOrder)
        : base(bitsPerPixel, firstSize, secondSize, bounds)
    {
        // Eight bytes are read per pixel, but the source moves on by this many; 64 bits per pixel
        // gives 8.
        bytesPerPixel = bitsPerPixel / 8;
        isLittleEndian = byteOrder == TiffByteOrder.LittleEndian;
    }

    protected override void CopyPixels(object destination, ref int destinationIndex, byte[] source, int sourceIndex, int line, int count)
    {
        int[] pixels = (int[])destination;
        // The loop works on local copies of the sums and writes them back at the end, so the next
        // call resumes from here.
        int red = lastRed;
        int green = lastGreen;
        int blue = lastBlue;
        int alpha = lastAlpha;
        bool littleEndian = isLittleEndian;
        float scale = 1f / 257;
        for (int i = 0; i < count; i++)
        {
            int redDelta;
            int greenDelta;
            int blueDelta;
            int alphaDelta;
            // Byte order decides how each two-byte sample is built: bytes 0x34 then 0x12 give
            // 0x1234 in little-endian order and 0x3412 otherwise.
            if (littleEndian)
            {
                redDelta = ((source[sourceIndex + 1] << 8) | source[sourceIndex]);
                greenDelta = ((source[sourceIndex + 3] << 8) | source[sourceIndex + 2]);
                blueDelta = ((source[sourceIndex + 5] << 8) | source[sourceIndex + 4]);
                alphaDelta = ((source[sourceIndex + 7] << 8) | source[sourceIndex + 6]);
            }
            else
            {
                redDelta = ((source[sourceIndex] << 8) | source[sourceIndex + 1]);
                greenDelta = ((source[sourceIndex + 2] << 8) | source[sourceIndex + 3]);
                blueDelta = ((source[sourceIndex + 4] << 8) | source[sourceIndex + 5]);
                alphaDelta = ((source[sourceIndex + 6] << 8) | source[sourceIndex + 7]);
            }

            // Adding and then masking keeps each sum in 0..65535; for example, 65530 plus 10 gives
            // 4.
            red = ((red + redDelta) & 65535);
            green = ((green + greenDelta) & 65535);
            blue = ((blue + blueDelta) & 65535);
            alpha = ((alpha + alphaDelta) & 65535);
            // Multiplying by 1/257 maps 65535 to 255 and 32896 to 128, and adding 0.5 rounds to
            // the nearest value.
            int red8 = (int)((float)red * scale + 0.5f);
            int green8 = (int)((float)green * scale + 0.5f);
            int blue8 = (int)((float)blue * scale + 0.5f);
            int alpha8 = (int)((float)alpha * scale + 0.5f);
            if (red8 > 255)
            {
                red8 = 255;
            }

            if (green8 > 255)
            {
                green8 = 255;
            }

            if (blue8 > 255)
            {
                blue8 = 255;
            }

            if (alpha8 > 255)
            {
                alpha8 = 255;
            }

            // Alpha goes in the top byte, followed by red, green and blue.
            int argb = ((alpha8 << 24) | (red8 << 16) | (green8 << 8) | blue8);
            pixels[destinationIndex++] = argb;
            sourceIndex += bytesPerPixel;
        }

        lastRed = red;
        lastGreen = green;
        lastBlue = blue;
        lastAlpha = alpha;
    }

    /// <summary>
    /// Uses the same accumulation as CopyPixels, so the pixels that follow a skipped run still
    /// decode from the right sums.
    /// </summary>
    protected override void OnPixelRun(byte[] source, int sourceIndex, int line, int count)
    {
        int red = lastRed;
        int green = lastGreen;
        int blue = lastBlue;
        int alpha = lastAlpha;
        bool littleEndian = isLittleEndian;
        for (int i = 0; i < count; i++)
        {
            int redDelta;
            int greenDelta;
            int blueDelta;
            int alphaDelta;
            if (littleEndian)
            {
                redDelta = ((source[sourceIndex + 1] << 8) | source[sourceIndex]);
                greenDelta = ((source[sourceIndex + 3] << 8) | source[sourceIndex + 2]);
                blueDelta = ((source[sourceIndex + 5] << 8) | source[sourceIndex + 4]);
                alphaDelta = ((source[sourceIndex + 7] << 8) | source[sourceIndex + 6]);
            }
            else
            {
                redDelta = ((source[sourceIndex] << 8) | source[sourceIndex + 1]);
                greenDelta = ((source[sourceIndex + 2] << 8) | source[sourceIndex + 3]);
                blueDelta = ((source[sourceIndex + 4] << 8) | source[sourceIndex + 5]);
                alphaDelta = ((source[sourceIndex + 6] << 8) | source[sourceIndex + 7]);
            }

            red = ((red + redDelta) & 65535);
            green = ((green + greenDelta) & 65535);
            blue = ((blue + blueDelta) & 65535);
            alpha = ((alpha + alphaDelta) & 65535);
            sourceIndex += bytesPerPixel;
        }

        lastRed = red;
        lastGreen = green;
        lastBlue = blue;
        lastAlpha = alpha;
    }

    /// <summary>
    /// Starting each row from zero makes the first pixel's deltas equal to its absolute channel
    /// values.
    /// </summary>
    protected override void OnNewRow()
    {
        lastAlpha = 0;
        lastRed = (lastGreen = (lastBlue = 0));
    }

    private readonly int bytesPerPixel;

    private readonly bool isLittleEndian;

    private int lastRed;

    private int lastGreen;

    private int lastBlue;

    private int lastAlpha;
}
