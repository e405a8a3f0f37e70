/*
 * Converts four-byte pixels to one gray byte. Each of the first three bytes is scaled by the
 * fourth (r = byte0 × byte3 / 255) and clamped to 0–255, then the three results are combined with
 * weights 0.2126, 0.7152 and 0.0722.
 */
using System;

internal sealed class CmykToGrayConverter2 : RowConverterBase
{
    protected override void ConvertPixelRows(byte[] bytes, int xStart, int pixelsInBlock, int width, int blockHeight, byte[] values, int offset, int stride)
    {
        for (int indexY = 0; indexY < blockHeight; indexY++)
        {
            double cyan, magenta, yellow, black, r, g, b;
            int indexValue = indexY * stride + offset;
            int indexBytes = xStart + this.bjjh * indexY;
            int indexBytesEnd = indexBytes;

            for (int indexX = 0; indexX < width; indexX++)
            {
                // The inversion here and the one in the formula below cancel out, so a fourth byte
                // of 0 yields black whatever the other bytes hold.
                cyan = 1d - bytes[indexBytesEnd++] / 255d;
                magenta = 1d - bytes[indexBytesEnd++] / 255d;
                yellow = 1d - bytes[indexBytesEnd++] / 255d;
                black = 1d - bytes[indexBytesEnd++] / 255d;
                r = Math.Max(0d, Math.Min((double) 0xFF, 255d * (1d - cyan) * (1d - black)));
                g = Math.Max(0d, Math.Min((double) 0xFF, 255d * (1d - magenta) * (1d - black)));
                b = Math.Max(0d, Math.Min((double) 0xFF, 255d * (1d - yellow) * (1d - black)));

                // The byte cast truncates rather than rounds.
                values[indexValue++] = (byte)(0.2126d * r + 0.7152d * g + 0.0722d * b);
            }
        }
    }
}
