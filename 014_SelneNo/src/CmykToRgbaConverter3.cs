/*
 * Converts rows of three colour bytes into four-byte pixels by splitting out a black component,
 * rebuilding the channels from it and deriving alpha from black. Each source row starts at
 * sourceOffset plus y times the inherited sourceStride.
 */
using System;

/// <summary>
/// Converts three color samples through the CMYK model to RGBA pixels.
/// </summary>
internal sealed class CmykToRgbaConverter3 : PixelConverter2
{
    public CmykToRgbaConverter3()
    {
    }

    protected override void ConvertRow18(byte[] source, int sourceOffset, int sourceBitOffset, int width, int height, byte[] destination, int destinationOffset, int destinationStride)
    {
        for (int y = 0; y < height; y++)
        {
            int rowStart = sourceOffset + this.sourceStride * y;
            int target = y * destinationStride + destinationOffset;
            int position = rowStart;
            for (int x = 0; x < width; x++)
            {
                byte first = source[position++];
                byte second = source[position++];
                byte third = source[position++];
                // A targetBitsPerPixel of 32 skips one byte after the samples; 24 skips none.
                int skipped = (this.targetBitsPerPixel - 24) / 8;
                position += skipped;
                // All-zero input would give black 1 and a division by zero below, so it is written
                // directly.
                if (first == 0 && second == 0 && third == 0)
                {
                    destination[target++] = 0;
                    destination[target++] = 0;
                    destination[target++] = 0;
                    destination[target++] = 0;
                }
                else if (first == 255 && second == 255 && third == 255)
                {
                    // This is the same result the general path gives for this input, with black 0.
                    destination[target++] = 255;
                    destination[target++] = 255;
                    destination[target++] = 255;
                    destination[target++] = 255;
                }
                else
                {
                    double cyan = 1d - first / 255d;
                    double magenta = 1d - second / 255d;
                    double yellow = 1d - third / 255d;
                    // Black is the smallest ink amount, so the alpha below equals the largest
                    // input byte.
                    double black = Math.Min(Math.Min(Math.Min(1d, yellow), magenta), cyan);
                    yellow = (yellow - black) / (1d - black);
                    magenta = (magenta - black) / (1d - black);
                    cyan = (cyan - black) / (1d - black);
                    // Because (1 − (y − k)/(1 − k))(1 − k) = 1 − y, blue, green and red come back
                    // as about the third, second and first input bytes; bytes 100, 150, 200 give
                    // black ≈ 0.216, with blue and alpha ≈ 200.
                    byte blue = (byte)Math.Max(0d, Math.Min(255d, 255d * (1d - yellow) * (1d - black)));
                    byte green = (byte)Math.Max(0d, Math.Min(255d, 255d * (1d - magenta) * (1d - black)));
                    byte red = (byte)Math.Max(0d, Math.Min(255d, 255d * (1d - cyan) * (1d - black)));
                    byte alpha = (byte)Math.Max(0d, Math.Min(255d, 255d * (1d - black)));
                    destination[target++] = blue;
                    destination[target++] = green;
                    destination[target++] = red;
                    destination[target++] = alpha;
                }
            }
        }
    }
}
