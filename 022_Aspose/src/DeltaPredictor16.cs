/*
 * Rebuilds 16-bit-per-channel RGBA pixels from horizontal differences: each pixel holds four
 * 16-bit deltas in the configured byte order, and each delta is added, modulo 65536, to the
 * running value of the same channel. The four running values live in fields, so they carry over
 * from one EmitRun or EmitRowBytes call to the next, and BeginRow zeroes them. EmitRun scales the
 * results to 8 bits and writes packed ARGB ints, while EmitRowBytes only advances the running
 * values and writes no output.
 */
using System.Collections.Generic;
using Aspose.PSD;
using Aspose.PSD.FileFormats.Tiff.Enums;
internal sealed class DeltaPredictor16 : PackedBitReader
{
    private readonly int bytesPerPixel;

    private readonly bool isLittleEndian;

    private int lastRed;

    private int lastGreen;

    private int lastBlue;

    private int lastAlpha;

    public DeltaPredictor16(int channelsCount, int rowStride, int bitsPerChannel, Rectangle boundaries, TiffByteOrder byteOrder)
        : base(channelsCount, rowStride, bitsPerChannel, boundaries)
    {
        bytesPerPixel = channelsCount / 8;
        isLittleEndian = byteOrder == TiffByteOrder.LittleEndian;
    }

    protected override void EmitRun(object buffer, ref int groupsProcessed, IList<byte> rowBytes, int offset, int rowOffset, int groupsToProcess)
    {
        // The output buffer must be an int array; groupsProcessed is the write index and is
        // advanced once per pixel, so the caller sees how many pixels were written.
        int[] pixels = (int[])buffer;
        // Working copies of the running values; they are stored back after the loop so the next
        // call continues from the last pixel.
        int red = lastRed;
        int green = lastGreen;
        int blue = lastBlue;
        int alpha = lastAlpha;
        bool littleEndian = isLittleEndian;
        // Equals 1/257, that is 255/65535, so a 16-bit value maps to 8 bits with rounding: 65535
        // gives 255 and 32768 gives 128.
        float scale = 0.0038910506f;
        for (int i = 0; i < groupsToProcess; i++)
        {
            int redDelta;
            int greenDelta;
            int blueDelta;
            int alphaDelta;
            if (littleEndian)
            {
                // Low byte first: bytes 0x34, 0x12 give 0x1234.
                redDelta = (rowBytes[offset + 1] << 8 | rowBytes[offset]);
                greenDelta = (rowBytes[offset + 3] << 8 | rowBytes[offset + 2]);
                blueDelta = (rowBytes[offset + 5] << 8 | rowBytes[offset + 4]);
                alphaDelta = (rowBytes[offset + 7] << 8 | rowBytes[offset + 6]);
            }
            else
            {
                redDelta = (rowBytes[offset] << 8 | rowBytes[offset + 1]);
                greenDelta = (rowBytes[offset + 2] << 8 | rowBytes[offset + 3]);
                blueDelta = (rowBytes[offset + 4] << 8 | rowBytes[offset + 5]);
                alphaDelta = (rowBytes[offset + 6] << 8 | rowBytes[offset + 7]);
            }
            // The sum is masked to 16 bits, since + binds tighter than &: 0xFFF0 plus delta 0x0020
            // gives 0x10010, kept as 0x0010.
            red = (red + redDelta & 0xFFFF);
            green = (green + greenDelta & 0xFFFF);
            blue = (blue + blueDelta & 0xFFFF);
            alpha = (alpha + alphaDelta & 0xFFFF);
            int red8 = (int)((float)red * scale + 0.5f);
            int green8 = (int)((float)green * scale + 0.5f);
            int blue8 = (int)((float)blue * scale + 0.5f);
            int alpha8 = (int)((float)alpha * scale + 0.5f);
            // Clamping keeps each channel within one byte should rounding ever go past 255.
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
            // Alpha goes in the top byte, then red, green and blue: alpha 255, red 128, green 0,
            // blue 1 give 0xFF800001.
            int argb = (alpha8 << 24) | (red8 << 16) | (green8 << 8) | blue8;
            pixels[groupsProcessed++] = argb;
            offset += bytesPerPixel;
        }
        lastRed = red;
        lastGreen = green;
        lastBlue = blue;
        lastAlpha = alpha;
    }

    protected override void EmitRowBytes(IList<byte> buffer, int rowOffset, int bytesCount, int patchDimensionsWidth)
    {
        bool littleEndian = isLittleEndian;
        int red = lastRed;
        int green = lastGreen;
        int blue = lastBlue;
        int alpha = lastAlpha;
        // Only the running values advance here; no pixel is written, but pixels emitted later from
        // the same running values still build on these deltas.
        for (int i = 0; i < patchDimensionsWidth; i++)
        {
            int redDelta;
            int greenDelta;
            int blueDelta;
            int alphaDelta;
            if (littleEndian)
            {
                redDelta = (buffer[rowOffset + 1] << 8 | buffer[rowOffset]);
                greenDelta = (buffer[rowOffset + 3] << 8 | buffer[rowOffset + 2]);
                blueDelta = (buffer[rowOffset + 5] << 8 | buffer[rowOffset + 4]);
                alphaDelta = (buffer[rowOffset + 7] << 8 | buffer[rowOffset + 6]);
            }
            else
            {
                redDelta = (buffer[rowOffset] << 8 | buffer[rowOffset + 1]);
                greenDelta = (buffer[rowOffset + 2] << 8 | buffer[rowOffset + 3]);
                blueDelta = (buffer[rowOffset + 4] << 8 | buffer[rowOffset + 5]);
                alphaDelta = (buffer[rowOffset + 6] << 8 | buffer[rowOffset + 7]);
            }
            red = (red + redDelta & 0xFFFF);
            green = (green + greenDelta & 0xFFFF);
            blue = (blue + blueDelta & 0xFFFF);
            alpha = (alpha + alphaDelta & 0xFFFF);
            rowOffset += bytesPerPixel;
        }
        lastRed = red;
        lastGreen = green;
        lastBlue = blue;
        lastAlpha = alpha;
    }

    protected override void BeginRow()
    {
        lastAlpha = 0;
        lastRed = 0;
        lastGreen = 0;
        lastBlue = 0;
    }
}
