/*
 * Reads 3-byte pixels, inverts each byte to 1 − v/255, takes the smallest of the three as the
 * black part, removes it from the other three and rescales them, then writes four bytes per pixel:
 * c, y1, k and then the black value m.
 */
using System;

/// <summary>
/// Converts 3-channel pixels to CMYK, extracting the black component.
/// </summary>
internal sealed class CmykToRgbConverter7 : PixelFormatConverter
{
    protected override void ConvertRows(byte[] src, int offset, int srcX, int width, int height, byte[] dst, int dstX, int dstW)
    {
        int dstPtr = 0;

        for (int y = 0; y < height; y++)
        {
            int srcPtr = offset + DestStride * y;

            int dstY = y * dstW + dstX;

            dstPtr = dstY;

            int currPtr = srcPtr;

            double m;

            for (int x = 0; x < width; x++)
            {
                double c, k, y1;
                // Get input pixel
                c = 1.0 - (src[currPtr++] / 255.0);
                y1 = 1.0 - (src[currPtr++] / 255.0);
                k = 1.0 - (src[currPtr++] / 255.0);

                // Extract the black component
                m = Math.Min(Math.Min(Math.Min(1.0, c), y1), k);

                // When all three input bytes are 0, m is 1 and 1 − m would be zero, so the three
                // channels are set to 0 and only black is written as 255.
                if (Math.Abs(m - 1.0) < 0.001)
                {
                    y1 = c = k = 0;
                }
                else
                {
                    // Removing black and scaling by 1 − m stretches the rest back to 0..1: bytes
                    // (0, 0, 128) give m ≈ 0.498 and output 255, 255, 0, about 127.
                    c = (c - m) / (1 - m);
                    y1 = (y1 - m) / (1 - m);
                    k = (k - m) / (1 - m);
                }

                // Set output pixel
                dst[dstPtr++] = (byte)Math.Max(0, Math.Min(255, 255 * c));
                dst[dstPtr++] = (byte)Math.Max(0, Math.Min(255, 255 * y1));
                dst[dstPtr++] = (byte)Math.Max(0, Math.Min(255, 255 * k));
                dst[dstPtr++] = (byte)Math.Max(0, Math.Min(255, 255 * m));


            }
        }
    }
}
