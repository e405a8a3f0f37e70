/*
 * Turns rows of four-byte pixels into one gray byte each: every byte is flipped into a 0..1 ink
 * amount, red, green and blue are rebuilt from those amounts, and the three are mixed with fixed
 * luminance weights.
 */
using System;

/// <summary>
/// Converts four-byte CMYK pixels into one gray byte.
/// </summary>
internal sealed class CmykToGrayConverter : GrayscaleConverterBase
{
    public CmykToGrayConverter()
    {
    }

    /// <summary>
    /// Row r starts at sourceOffset + SourceStride * r in the source and at destinationOffset +
    /// destinationStride * r in the destination; each pixel reads four source bytes and writes one
    /// destination byte.
    /// </summary>
    protected override void ConvertRows(byte[] source, int sourceOffset, int sourceLength, int width, int height, byte[] destination, int destinationOffset, int destinationStride)
    {
        for (int row = 0; row < height; row++)
        {
            int rowStart = sourceOffset + SourceStride * row;
            int destinationIndex = row * destinationStride + destinationOffset;
            int sourceIndex = rowStart;
            for (int column = 0; column < width; column++)
            {
                // Each ink is one minus the byte over 255, and each channel multiplies the
                // complements, so in byte terms red is 255 * (first byte / 255) * (fourth byte /
                // 255); a fourth byte of 0 gives black whatever the other bytes are.
                double cyan = 1d - source[sourceIndex++] / 255d;
                double magenta = 1d - source[sourceIndex++] / 255d;
                double yellow = 1d - source[sourceIndex++] / 255d;
                double black = 1d - source[sourceIndex++] / 255d;
                double red = Math.Max(0d, Math.Min(255d, 255d * (1d - cyan) * (1d - black)));
                double green = Math.Max(0d, Math.Min(255d, 255d * (1d - magenta) * (1d - black)));
                double blue = Math.Max(0d, Math.Min(255d, 255d * (1d - yellow) * (1d - black)));
                // The three weights add up to one, so the sum stays in range and the cast
                // truncates it; bytes 255, 0, 0, 255 give red 255, green 0, blue 0 and a gray of
                // 54.
                destination[destinationIndex++] = (byte)(0.2126 * red + 0.7152 * green + 0.0722 * blue);
            }
        }
    }
}
