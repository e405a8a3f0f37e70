/*
 * Converts rows of four-byte CMYK pixels into three-byte pixels, stepping source rows by the
 * inherited sourceStride and destination rows by destinationStride.
 */
using System;

/// <summary>
/// Converts CMYK pixels to 24-bit pixels.
/// </summary>
internal sealed class CmykToRgbConverter2 : PixelConverter2
{
    public CmykToRgbConverter2()
    {
    }

    protected override void ConvertRow19(byte[] source, int sourceOffset, int sourceBitOffset, int width, int height, byte[] destination, int destinationOffset, int destinationStride)
    {
        int rowStart = sourceOffset;
        for (int y = 0; y < height; y++)
        {
            int target = y * destinationStride + destinationOffset;
            int position = rowStart;
            for (int x = 0; x < width; x++)
            {
                // Source bytes are inverted ink amounts, so each output byte reduces to colour
                // byte × black byte / 255; bytes 200 and 128 give about 100.39, truncated to 100.
                double cyan = 1d - source[position++] / 255d;
                double magenta = 1d - source[position++] / 255d;
                double yellow = 1d - source[position++] / 255d;
                double black = 1d - source[position++] / 255d;
                // Output order is blue, green, red: yellow feeds the first byte and cyan the
                // third.
                destination[target++] = (byte)Math.Max(0d, Math.Min(255d, 255d * (1d - yellow) * (1d - black)));
                destination[target++] = (byte)Math.Max(0d, Math.Min(255d, 255d * (1d - magenta) * (1d - black)));
                destination[target++] = (byte)Math.Max(0d, Math.Min(255d, 255d * (1d - cyan) * (1d - black)));
            }

            rowStart += this.sourceStride;
        }
    }
}
