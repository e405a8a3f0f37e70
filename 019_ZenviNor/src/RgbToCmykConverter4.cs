/*
 * Converts 4-byte pixels, read as r, g, b and a skipped fourth byte, into 4 CMYK bytes. Each
 * channel is inverted, black is taken as the smallest inverted value, and the other channels are
 * rescaled against black.
 */
using System;
using System.Linq;

internal sealed class RgbToCmykConverter4 : PixelRowWriter
{
    // Convert RGBA to CMYK
    protected override void ConvertPixels(byte[] source, int sourceOffset, int bitOffset, int width, int height, byte[] destination, int destOffset, int destStride)
    {
        for (int inIndex = 0; inIndex < height; inIndex++)
        {
            int readPtr = sourceOffset + TargetStride * inIndex;
            int writePtr = inIndex * destStride + destOffset;
            for (int index = 0; index < width; index++)
            {
                byte r = source[readPtr++];
                byte g_val = source[readPtr++];
                byte b_val = source[readPtr++];
                readPtr++; // Skip alpha

                double rn = 1.0 - (r / 255.0);
                double gn = 1.0 - (g_val / 255.0);
                double bn = 1.0 - (b_val / 255.0);

                // Pure red 255,0,0 gives rn 0, gn 1 and bn 1, so k_val is 0 and the output is
                // 0,255,255,0.
                double k_val = Math.Min(Math.Min(Math.Min(1, rn), gn), bn);

                // Undercolor removal
                if (Math.Abs(k_val - 1) < 0.001)
                {
                    // For black, 1 - k_val is near zero, so the other channels are set to 0
                    // instead of being divided; 0,0,0 becomes 0,0,0,255.
                    rn = gn = bn = 0;
                }
                else
                {
                    rn = (rn - k_val) / (1 - k_val);
                    gn = (gn - k_val) / (1 - k_val);
                    bn = (bn - k_val) / (1 - k_val);
                }

                // Each value is clamped to 0..255 before the cast truncates it.
                destination[writePtr++] = (byte)(Math.Max(0, Math.Min(255, 255 * rn)));
                destination[writePtr++] = (byte)(Math.Max(0, Math.Min(255, 255 * gn)));
                destination[writePtr++] = (byte)(Math.Max(0, Math.Min(255, 255 * bn)));
                destination[writePtr++] = (byte)(Math.Max(0, Math.Min(255, 255 * k_val)));
            }
        }
    }
}
