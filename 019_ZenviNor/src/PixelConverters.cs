/*
 * Per-format pixel converters. Most walk a region row by row, where a row starts at left +
 * SourceStride*y in the source and at y*destStride + destLeft in the destination, with pixels
 * packed within the row. YcckToCmykConverter and Gray16ToGray8Converter instead walk the whole
 * source array from index 0 and write from destination index 0.
 */
using System;

internal sealed class RgbaToRgbConverter2 : FloatConverterBase
{
    protected override void ConvertPixels(byte[] src, int left, int scanLineSize, int width, int height, byte[] dest, int destLeft, int destStride)
    {
        for (int y = 0; y < height; y++)
        {
            int srcPos = left + SourceStride * y;
            int destPos = y * destStride + destLeft;
            for (int x = 0; x < width; x++)
            {
                // Copies the first three bytes of each four-byte source pixel in order and skips
                // the fourth, so 4 bytes in become 3 out.
                byte first = src[srcPos++];
                byte second = src[srcPos++];
                byte third = src[srcPos++];
                srcPos++;
                dest[destPos++] = first;
                dest[destPos++] = second;
                dest[destPos++] = third;
            }
        }
    }
}

internal sealed class Rgb555ToBgraConverter : PixelConverterBase
{
    protected override void ConvertPixels(byte[] src, int left, int scanLineSize, int width, int height, byte[] dest, int destLeft, int destStride)
    {
        for (int y = 0; y < height; y++)
        {
            int rowStart = left + SourceStride * y;
            int destPos = y * destStride + destLeft;
            for (int x = 0; x < width; x++)
            {
                int offset = x * 2;
                // Reads a little-endian 16-bit word and splits it into 5-bit fields at bits 10-14,
                // 5-9 and 0-4 (masks 0x7C00, 0x03E0, 0x001F). Each field 0..31 is scaled by 255/31
                // and rounded by adding 0.5 before truncation, so 31 gives 255 and 16 gives 132.
                int value = src[rowStart + offset] | (src[rowStart + offset + 1] << 8);
                byte red = (byte)(8.225806451612904 * ((value & 31744) >> 10) + 0.5);
                byte green = (byte)(8.225806451612904 * ((value & 992) >> 5) + 0.5);
                byte blue = (byte)(8.225806451612904 * (value & 31) + 0.5);
                dest[destPos++] = blue;
                dest[destPos++] = green;
                dest[destPos++] = red;
                dest[destPos++] = 255;
            }
        }
    }
}

internal sealed class BgrToRgbConverter3 : PixelConverterBase
{
    protected override void ConvertPixels(byte[] src, int left, int scanLineSize, int width, int height, byte[] dest, int destLeft, int destStride)
    {
        for (int y = 0; y < height; y++)
        {
            int srcPos = left + SourceStride * y;
            int destPos = y * destStride + destLeft;
            for (int x = 0; x < width; x++)
            {
                byte first = src[srcPos++];
                byte second = src[srcPos++];
                byte third = src[srcPos++];
                // Reverses each three-byte pixel by swapping its first and third bytes.
                dest[destPos++] = third;
                dest[destPos++] = second;
                dest[destPos++] = first;
            }
        }
    }
}

internal sealed class RgbToGrayscaleConverter : PixelConverterBase
{
    protected override void ConvertPixels(byte[] src, int left, int scanLineSize, int width, int height, byte[] dest, int destLeft, int destStride)
    {
        for (int y = 0; y < height; y++)
        {
            int srcPos = left + SourceStride * y;
            int destPos = y * destStride + destLeft;
            for (int x = 0; x < width; x++)
            {
                byte first = src[srcPos++];
                byte second = src[srcPos++];
                byte third = src[srcPos++];
                // Uses Rec. 709 luma weights, with the third byte as red and the first as blue.
                // Bytes (0, 0, 255) give 0.2126*255 = 54.2, which truncates to 54, followed by
                // alpha 255.
                dest[destPos++] = (byte)(0.2126 * third + 0.7152 * second + 0.0722 * first);
                dest[destPos++] = 255;
            }
        }
    }
}

internal sealed class BgrToBgraConverter : PixelConverterBase
{
    protected override void ConvertPixels(byte[] src, int left, int scanLineSize, int width, int height, byte[] dest, int destLeft, int destStride)
    {
        for (int y = 0; y < height; y++)
        {
            int srcPos = left + SourceStride * y;
            int destPos = y * destStride + destLeft;
            for (int x = 0; x < width; x++)
            {
                byte first = src[srcPos++];
                byte second = src[srcPos++];
                byte third = src[srcPos++];
                // Same swap as the three-byte reversal plus an opaque fourth byte, so 3 bytes in
                // become 4 out.
                dest[destPos++] = third;
                dest[destPos++] = second;
                dest[destPos++] = first;
                dest[destPos++] = 255;
            }
        }
    }
}

internal sealed class RgbToGrayAlphaConverter : FloatConverterBase
{
    /// <summary>
    /// Walks the region row by row in three-byte steps, keeping only the first byte of each.
    /// </summary>
    protected override void ConvertPixels(byte[] src, int left, int scanLineSize, int width, int height, byte[] dest, int destLeft, int destStride)
    {
        for (int y = 0; y < height; y++)
        {
            int srcPos = left + SourceStride * y;
            int destPos = y * destStride + destLeft;
            for (int x = 0; x < width; x++, srcPos += 3)
            {
                dest[destPos] = src[srcPos];
                dest[destPos + 1] = 255;
                destPos += 2;
            }
        }
    }
}

internal sealed class YcckToCmykConverter : PixelConverterBase
{
    protected override void ConvertPixels(byte[] src, int left, int scanLineSize, int width, int height, byte[] dest, int destLeft, int destStride)
    {
        int destPos = 0;
        // Takes three bytes per step as luma, Cb and Cr and emits four, so the destination needs
        // 4/3 of the source length.
        for (int srcPos = 0; srcPos < src.Length; srcPos += 3)
        {
            short luma = src[srcPos];
            short cb = src[srcPos + 1];
            short cr = src[srcPos + 2];
            float red = (float)(luma + 1.402 * (cr - 128));
            float green = (float)(luma - 0.34414 * (cb - 128) - 0.71414 * (cr - 128));
            float blue = (float)(luma + 1.772 * (cb - 128));
            float cyan = 1f - red / 255f;
            float magenta = 1f - green / 255f;
            float yellow = 1f - blue / 255f;
            // Black is the smallest of cyan, magenta and yellow, capped at 1. Within 0.001 of 1
            // the colour counts as pure black and the other inks are zeroed, which also avoids
            // dividing by a 1 - black near zero.
            float black = Math.Min(Math.Min(Math.Min(1f, cyan), magenta), yellow);
            if (Math.Abs(black - 1f) < 0.001)
            {
                cyan = 0f;
                magenta = 0f;
                yellow = 0f;
            }
            else
            {
                cyan = (cyan - black) / (1f - black);
                magenta = (magenta - black) / (1f - black);
                yellow = (yellow - black) / (1f - black);
            }

            // Each output is clamped to 0..255 before the byte cast. Luma 255 with Cb = Cr = 128
            // gives all inks 0 and four bytes of 255. Luma 0 takes the pure-black branch and gives
            // four zeros.
            dest[destPos++] = (byte)Math.Max(0f, Math.Min(255f, 255f * (1f - cyan) * (1f - black)));
            dest[destPos++] = (byte)Math.Max(0f, Math.Min(255f, 255f * (1f - magenta) * (1f - black)));
            dest[destPos++] = (byte)Math.Max(0f, Math.Min(255f, 255f * (1f - yellow) * (1f - black)));
            dest[destPos++] = (byte)Math.Max(0f, Math.Min(255f, 255f * (1f - black)));
        }
    }
}

internal sealed class GrayToRgb555Converter : FloatConverterBase
{
    protected override void ConvertPixels(byte[] src, int left, int scanLineSize, int width, int height, byte[] dest, int destLeft, int destStride)
    {
        for (int y = 0; y < height; y++)
        {
            int rowStart = left + SourceStride * y;
            int destPos = y * destStride + destLeft;
            for (int x = 0; x < width; x++)
            {
                // Reads the first byte of each two-byte source pixel, scales 0..255 down to 0..31
                // by dividing by 255/31 and rounding, and repeats that level in all three 5-bit
                // fields. Gray 255 gives 31 and word 0x7FFF, written low byte first as 0xFF then
                // 0x7F.
                byte gray = src[x * 2 + rowStart];
                int level = 31 & (int)(gray / 8.225806451612904 + 0.5);
                int value = level | (level << 5) | (level << 10);
                dest[destPos++] = (byte)value;
                dest[destPos++] = (byte)((value & 65280) >> 8);
            }
        }
    }
}

internal sealed class Gray16ToGray8Converter : FloatConverterBase
{
    protected override void ConvertPixels(byte[] src, int left, int scanLineSize, int width, int height, byte[] dest, int destLeft, int destStride)
    {
        int destPos = 0;
        for (int srcPos = 0; srcPos < src.Length; srcPos += 2)
        {
            // Keeps the first byte of every two-byte sample, which halves the length.
            dest[destPos++] = src[srcPos];
        }
    }
}
