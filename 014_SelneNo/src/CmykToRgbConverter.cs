/*
 * Turns rows of 4-byte CMYK pixels into 3-byte pixels by scaling the first three source bytes by
 * the fourth, in reverse order.
 */
using System;

/// <summary>
/// Represents TIFF image CMYK RGB-palette exporter and for files there pixels argb array passed as parameter exporter.
/// </summary>
internal sealed class CmykToRgbConverter : PixelRowConverter3
{
    protected override void ConvertCmykToRgb(byte[] sourceArgbs, int sourceIndex, int sourceStride, int pixelsPerLine, int linesPerBlock, byte[] destinationArgbs, int destinationIndex, int destinationStride)
    {
        int destinationOffset;
        for (int y = 0, offset = sourceIndex; y < linesPerBlock; y++)
        {
            destinationOffset = y * destinationStride + destinationIndex;
            for (int x = 0, offsetX = offset; x < pixelsPerLine; x++)
            {
                // Each byte is inverted here and inverted back below, so the output is s2 * s3 /
                // 255, s1 * s3 / 255, s0 * s3 / 255; source 255, 0, 0, 255 gives 0, 0, 255.
                var cyan = 1 - (sourceArgbs[offsetX++] / (double)255);
                var magenta = 1 - (sourceArgbs[offsetX++] / (double)255);
                var yellow = 1 - (sourceArgbs[offsetX++] / (double)255);
                var key = 1 - (sourceArgbs[offsetX++] / (double)255);
                destinationArgbs[destinationOffset++] = (byte)Math.Max(0, Math.Min(255, 255 * (1 - yellow) * (1 - key)));
                destinationArgbs[destinationOffset++] = (byte)Math.Max(0, Math.Min(255, 255 * (1 - magenta) * (1 - key)));
                destinationArgbs[destinationOffset++] = (byte)Math.Max(0, Math.Min(255, 255 * (1 - cyan) * (1 - key)));
            }

            // offset holds each source row start and grows by TargetStride after the row.
            offset += TargetStride;
        }
    }
}
