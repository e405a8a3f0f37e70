/*
 * Turns 4-byte pixels into 3-byte pixels. Each output byte is one of the first three source bytes
 * times the fourth, divided by 255, and the channels are written in reverse order. Each source row
 * starts amwt bytes after the previous one.
 */
using System;

internal sealed class CmykToRgbConverter : PixelConverterBase
{
    protected override void ConvertPixels(byte[] source, int sourceOffset, int sourceX, int width, int height,
        byte[] destination, int destinationOffset, int destinationStride)
    {
        int rowStart = sourceOffset;
        for (int row = 0; row < height; row++)
        {
            int destinationIndex = row * destinationStride + destinationOffset;
            int sourceIndex = rowStart;
            for (int column = 0; column < width; column++)
            {
                // Each byte is inverted here and inverted again in the formulas below, so the two
                // inversions cancel and each output is byte × fourth / 255. For example, 255 and
                // 128 give 128. Both factors stay within 0–1, so the clamp keeps the cast inside
                // the byte range.
                double first = 1d - source[sourceIndex++] / 255d;
                double second = 1d - source[sourceIndex++] / 255d;
                double third = 1d - source[sourceIndex++] / 255d;
                double fourth = 1d - source[sourceIndex++] / 255d;
                destination[destinationIndex++] =
                    (byte) Math.Max(0d, Math.Min(255d, 255d * (1d - third) * (1d - fourth)));
                destination[destinationIndex++] =
                    (byte) Math.Max(0d, Math.Min(255d, 255d * (1d - second) * (1d - fourth)));
                destination[destinationIndex++] =
                    (byte) Math.Max(0d, Math.Min(255d, 255d * (1d - first) * (1d - fourth)));
            }

            // The source row start moves by amwt, while the destination row start is computed from
            // destinationStride on each row.
            rowStart += amwt;
        }
    }
}
