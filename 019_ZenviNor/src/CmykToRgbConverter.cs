/*
 * Turns rows of four-byte CMYK pixels into three-byte pixels, reading each source row at
 * SourceStride and writing each destination row at destinationStride from destinationOffset.
 */
using System;

internal sealed class CmykToRgbConverter : PixelConverter
{
    protected override void ConvertCmykRows(byte[] source, int sourceOffset, int sourceLength, int width, int height, byte[] destination, int destinationOffset, int destinationStride)
    {
        int rowStart = sourceOffset;
        for (int row = 0; row < height; row++)
        {
            int target = row * destinationStride + destinationOffset;
            int position = rowStart;
            for (int column = 0; column < width; column++)
            {
                // Each stored byte is inverted here, so a source byte of 255 means no ink and the
                // pixel 255,255,255,255 becomes 255,255,255.
                double cyan = 1d - source[position++] / 255d;
                double magenta = 1d - source[position++] / 255d;
                double yellow = 1d - source[position++] / 255d;
                double black = 1d - source[position++] / 255d;

                // The first output byte comes from the third source byte, so the channels come out
                // in reverse order.
                destination[target++] = ClampToByte(255d * (1d - yellow) * (1d - black));
                destination[target++] = ClampToByte(255d * (1d - magenta) * (1d - black));
                destination[target++] = ClampToByte(255d * (1d - cyan) * (1d - black));
            }

            rowStart += SourceStride;
        }
    }

    private static byte ClampToByte(double value)
    {
        // The cast truncates, so 127.9 becomes 127.
        return (byte)Math.Max(0d, Math.Min(255d, value));
    }
}
