/*
 * Converts rows of four-byte source pixels into four-byte output pixels, copying the fourth byte
 * unchanged. Each colour channel is 255 minus a YCbCr-to-RGB formula, with the 128 chroma offset
 * folded into the constants (1.402 * 128 = 179.456), and is clamped to 0..255.
 */
using System;

internal sealed class YuvToInvertedRgb : BitPackedCodecBase
{
    public YuvToInvertedRgb()
    {
    }

    protected override void ProcessBlock(byte[] source, int srcoff, int height, int width, int rowCount, byte[] dest, int destoff, int destStride)
    {
        for (int i = 0; i < rowCount; i++)
        {
            // Source rows advance by RowBytes and destination rows by destStride, so the two
            // layouts can differ in padding.
            int num = srcoff + this.RowBytes * i;
            int num2 = i * destStride + destoff;
            int num3 = num;
            for (int j = 0; j < width; j++)
            {
                byte b = source[num3++];
                byte b2 = source[num3++];
                byte b3 = source[num3++];
                byte a = source[num3++];
                // For example, bytes 128, 128, 128 give 255 - (128 + 179.456 - 179.456) = 127.
                double num4 = 255.0 - ((double)b + (double)b3 * 1.402 - 179.456);
                double num5 = 255.0 - ((double)b - 0.34414 * (double)b2 - 0.71414 * (double)b3 + 135.45984);
                double num6 = 255.0 - ((double)b + 1.7718 * (double)b2 - 226.816);
                // The value is clamped before the cast, and the cast drops any fraction.
                dest[num2++] = (byte)Math.Max(0.0, Math.Min(255.0, num4));
                dest[num2++] = (byte)Math.Max(0.0, Math.Min(255.0, num5));
                dest[num2++] = (byte)Math.Max(0.0, Math.Min(255.0, num6));
                dest[num2++] = a;
            }
        }
    }
}
