/*
 * Undoes running-sum prediction on 16-bit RGBA samples and outputs 8-bit ARGB ints. Each sample is
 * added to a per-channel sum modulo 65536, and the sum is scaled to 0–255. The sums live in
 * fields, are reset by OnRowStart, and are carried between calls, so a row can arrive in pieces.
 * OnSegmentWrite advances the sums without writing pixels.
 */
using System.Collections.Generic;
using ZenviNor.FileFormats.Tiff.Enums;

internal sealed class Predictor16BitRgba : RasterBitWriter
{
    private readonly int bytesPerPixel;

    private readonly bool isLittleEndian;

    private int red;

    private int green;

    private int blue;

    private int alpha;

    public Predictor16BitRgba(int bitsPerPixel, int width, int height, ZenviNor.Rectangle bounds, TiffByteOrder byteOrder)
        : base(bitsPerPixel, width, height, bounds)
    {
        // Sets the stride between pixels. Each pixel reads its first 8 bytes, so 64 bits per pixel
        // gives a stride of 8.
        bytesPerPixel = bitsPerPixel / 8;
        isLittleEndian = byteOrder == TiffByteOrder.LittleEndian;
    }

    protected override void WritePixels(object destination, ref int destinationIndex, IList<byte> data, int offset, int row, int count)
    {
        // Works on local copies of the sums and stores them back after the loop, so the next call
        // continues from the last pixel.
        int redSum = red;
        int greenSum = green;
        int blueSum = blue;
        int alphaSum = alpha;
        int[] pixels = (int[])destination;
        bool littleEndian = isLittleEndian;
        // About 255/65535, so 65535 maps to 255 and 32768 rounds to 128.
        float scale = 0.0038910506f;
        for (int k = 0; k < count; k++)
        {
            int redDelta;
            int greenDelta;
            int blueDelta;
            int alphaDelta;
            if (littleEndian)
            {
                redDelta = (data[offset + 1] << 8) | data[offset];
                greenDelta = (data[offset + 3] << 8) | data[offset + 2];
                blueDelta = (data[offset + 5] << 8) | data[offset + 4];
                alphaDelta = (data[offset + 7] << 8) | data[offset + 6];
            }
            else
            {
                redDelta = (data[offset] << 8) | data[offset + 1];
                greenDelta = (data[offset + 2] << 8) | data[offset + 3];
                blueDelta = (data[offset + 4] << 8) | data[offset + 5];
                alphaDelta = (data[offset + 6] << 8) | data[offset + 7];
            }

            // The mask wraps the sum; 65000 plus 1000 gives 464.
            redSum = (redSum + redDelta) & 0xFFFF;
            greenSum = (greenSum + greenDelta) & 0xFFFF;
            blueSum = (blueSum + blueDelta) & 0xFFFF;
            alphaSum = (alphaSum + alphaDelta) & 0xFFFF;
            int redValue = (int)(redSum * scale + 0.5f);
            int greenValue = (int)(greenSum * scale + 0.5f);
            int blueValue = (int)(blueSum * scale + 0.5f);
            int alphaValue = (int)(alphaSum * scale + 0.5f);
            // The clamps keep a rounded float result from going above 255.
            if (redValue > 255)
            {
                redValue = 255;
            }

            if (greenValue > 255)
            {
                greenValue = 255;
            }

            if (blueValue > 255)
            {
                blueValue = 255;
            }

            if (alphaValue > 255)
            {
                alphaValue = 255;
            }

            int argb = (alphaValue << 24) | (redValue << 16) | (greenValue << 8) | blueValue;
            pixels[destinationIndex++] = argb;
            offset += bytesPerPixel;
        }

        red = redSum;
        green = greenSum;
        blue = blueSum;
        alpha = alphaSum;
    }

    /// <summary>
    /// Keeps the running sums in step for pixels that produce no output, so later pixels in the row
    /// still decode correctly.
    /// </summary>
    protected override void OnSegmentWrite(IList<byte> data, int offset, int row, int count)
    {
        bool littleEndian = isLittleEndian;
        int redSum = red;
        int greenSum = green;
        int blueSum = blue;
        int alphaSum = alpha;
        for (int i = 0; i < count; i++)
        {
            int redDelta;
            int greenDelta;
            int blueDelta;
            int alphaDelta;
            if (littleEndian)
            {
                redDelta = (data[offset + 1] << 8) | data[offset];
                greenDelta = (data[offset + 3] << 8) | data[offset + 2];
                blueDelta = (data[offset + 5] << 8) | data[offset + 4];
                alphaDelta = (data[offset + 7] << 8) | data[offset + 6];
            }
            else
            {
                redDelta = (data[offset] << 8) | data[offset + 1];
                greenDelta = (data[offset + 2] << 8) | data[offset + 3];
                blueDelta = (data[offset + 4] << 8) | data[offset + 5];
                alphaDelta = (data[offset + 6] << 8) | data[offset + 7];
            }

            redSum = (redSum + redDelta) & 0xFFFF;
            greenSum = (greenSum + greenDelta) & 0xFFFF;
            blueSum = (blueSum + blueDelta) & 0xFFFF;
            alphaSum = (alphaSum + alphaDelta) & 0xFFFF;
            offset += bytesPerPixel;
        }

        red = redSum;
        green = greenSum;
        blue = blueSum;
        alpha = alphaSum;
    }

    /// <summary>
    /// Clearing the sums makes the first delta of each row an absolute value.
    /// </summary>
    protected override void OnRowStart()
    {
        alpha = 0;
        red = 0;
        green = 0;
        blue = 0;
    }
}
