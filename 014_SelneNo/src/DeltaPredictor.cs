/*
 * Applies horizontal differencing to TIFF scanlines: each channel is stored as its difference from
 * the same channel of the previous pixel, and the first pixel of a row is stored against zero.
 * WriteRgba64Rows takes 16-bit channels and writes each delta high byte first. WriteCmykRows takes
 * 8-bit ARGB ints and fills the same two-byte slots, with the delta in the first byte and zero in
 * the second. The previous pixel is kept in the last* fields between calls, so a row may arrive in
 * pieces.
 */
using SelneNo.ImageOptions;

internal partial class DeltaPredictor : TiffScanlineEncoder.PaletteBitUtil
{
    public DeltaPredictor(TiffOptions options, int width, int height, int read, int valueBytesNumber, int samplesPerPixel, MemoryCache memoryCache)
        : base(options, width, height, read, valueBytesNumber, memoryCache)
    {
        this.samplesPerPixel = samplesPerPixel;
        // Premultiplying applies only to 64-bit values with associated alpha.
        alphaIsPremultiplied = valueBytesNumber == 64 && options.AlphaStorage == SelneNo.FileFormats.Tiff.Enums.TiffAlphaStorage.Associated;
    }

    protected override void WriteRgba64Rows(long[] pixels, int pixelsOffset, int length)
    {
        int index = bufferIndex;
        byte[] buf = buffer;
        int pixelSize = samplesPerPixel * 2;
        bool isAlpha = bitsPerPixel == 64;

        // Init:
        ushort a0 = lastAlpha, r0 = lastRed, g0 = lastGreen, b0 = lastBlue;
        long curRow = rowLeft;

        // Process pixels:.
        for (int i = 0; i < length; i++)
        {
            // Read pixel:
            long value = pixels[pixelsOffset++];
            long A = (value >> 48) & 0xffff;
            long R = (value >> 32) & 0xffff;
            long G = (value >> 16) & 0xffff;
            long B = (value >> 0) & 0xffff;

            // Put pixel:
            long val;
            if (isAlpha)
            {
                val = A - a0;
                buf[index + 6] = (byte)((val >> 8) & 0x00ff);
                buf[index + 7] = (byte)((val >> 0) & 0x00ff);

                if (alphaIsPremultiplied)
                {
                    // The premultiplied values also become the predictors for the next pixel, so
                    // deltas are taken between stored values. For example, R=0xffff with A=0x8000
                    // becomes 0x8000.
                    R = (R * A) / 0xffff;
                    G = (G * A) / 0xffff;
                    B = (B * A) / 0xffff;
                }
            }

            val = R - r0;
            // A negative delta wraps in two's complement: R=5 after r0=10 gives -5, which is
            // written as 0xFF, 0xFB.
            buf[index + 0] = (byte)((val >> 8) & 0x00ff);
            buf[index + 1] = (byte)((val >> 0) & 0x00ff);
            val = G - g0;
            buf[index + 2] = (byte)((val >> 8) & 0x00ff);
            buf[index + 3] = (byte)((val >> 0) & 0x00ff);
            val = B - b0;
            buf[index + 4] = (byte)((val >> 8) & 0x00ff);
            buf[index + 5] = (byte)((val >> 0) & 0x00ff);
            index += pixelSize;

            // Update last colors:
            curRow--;
            // curRow counts down from rowLeft once per pixel. With width 3 and rowLeft 6 it
            // reaches 3 after the third pixel, so the fourth pixel is differenced against zero.
            if (curRow % width == 0)
            {
                // Reset for new row:
                a0 = r0 = g0 = b0 = 0;
            }
            else
            {
                a0 = (ushort)A; r0 = (ushort)R; g0 = (ushort)G; b0 = (ushort)B;
            }
        }

        // Saving the index and the predictors lets the next call continue in the middle of a row.
        bufferIndex = index;
        lastAlpha = a0; lastRed = r0; lastGreen = g0; lastBlue = b0;
    }

    protected override void WriteCmykRows(int[] pixels, int pixelsOffset, int length)
    {
        int index = bufferIndex;
        byte[] buf = buffer;
        int pixelSize = samplesPerPixel * 2;
        bool isAlpha = bitsPerPixel == 64;

        // Init:
        ushort r0 = lastRed, g0 = lastGreen, b0 = lastBlue, a0 = lastAlpha;
        long curRow = rowLeft;

        // Process pixels:.
        for (int i = 0; i < length; i++)
        {
            // Read pixel:
            int value = pixels[pixelsOffset++];
            int A = (value >> 24) & 0xff;
            int R = (value >> 16) & 0xff;
            int G = (value >> 8) & 0xff;
            int B = (value >> 0) & 0xff;

            // Put pixel:
            if (isAlpha)
            {
                // The byte cast makes deltas wrap modulo 256: A=10 after a0=20 is stored as 246.
                buf[index + 6] = (byte)(A - a0);
                buf[index + 7] = 0;

                if (alphaIsPremultiplied)
                {
                    R = (R * A) / 0xff;
                    G = (G * A) / 0xff;
                    B = (B * A) / 0xff;
                }
            }

            buf[index + 0] = (byte)(R - r0);
            buf[index + 1] = 0;
            buf[index + 2] = (byte)(G - g0);
            buf[index + 3] = 0;
            buf[index + 4] = (byte)(B - b0);
            buf[index + 5] = 0;
            index += pixelSize;

            // Update last colors:
            curRow--;
            if (curRow % width == 0)
            {
                // Reset for new row:
                a0 = 0; r0 = 0; g0 = 0; b0 = 0;
            }
            else
            {
                a0 = (ushort)A; r0 = (ushort)R; g0 = (ushort)G; b0 = (ushort)B;
            }
        }

        bufferIndex = index;
        lastRed = r0; lastGreen = g0; lastBlue = b0; lastAlpha = a0;
    }
}
