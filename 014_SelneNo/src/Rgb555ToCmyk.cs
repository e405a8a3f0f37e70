/*
 * Expands 16-bit 555 or 565 pixels to 8-bit red, green and blue, converts them to CMYK and writes
 * four bytes per pixel. Each byte holds 255 × (1 − ink). Algebraically (1 − c′)(1 − k) equals 1 −
 * c, so the first three bytes reproduce red, green and blue up to rounding. The fourth byte is the
 * largest of the three.
 */
using System;

internal sealed class Rgb555ToCmyk : Rgb16Converter
{
    protected override void ConvertRgb555(byte[] source, int sourceOffset, int sourceLeft, int width, int height, byte[] destination, int destinationOffset, int destinationStride)
    {
        for (int row = 0; row < height; row++)
        {
            int rowStart = sourceOffset + SourceStride * row;
            int targetIndex = row * destinationStride + destinationOffset;
            int byteOffset = 0;
            // byteOffset advances in the loop header, so it still moves on when the black case
            // uses continue.
            for (int pixel = 0; pixel < width; byteOffset += 2, pixel++)
            {
                int value = source[rowStart + byteOffset] | source[rowStart + byteOffset + 1] << 8;
                // Scales each 5-bit field by about 255/31 and adds 0.5 to round.
                byte red = (byte)(8.225806451612904 * ((value & 0x7C00) >> 10) + 0.5);
                byte green = (byte)(8.225806451612904 * ((value & 0x03E0) >> 5) + 0.5);
                byte blue = (byte)(8.225806451612904 * (value & 0x001F) + 0.5);

                // Black makes black equal 1, and the formula below would then divide by zero, so
                // four zero bytes are written directly.
                if (blue == 0 && green == 0 && red == 0)
                {
                    destination[targetIndex++] = 0;
                    destination[targetIndex++] = 0;
                    destination[targetIndex++] = 0;
                    destination[targetIndex++] = 0;
                    continue;
                }

                if (blue == 255 && green == 255 && red == 255)
                {
                    destination[targetIndex++] = 255;
                    destination[targetIndex++] = 255;
                    destination[targetIndex++] = 255;
                    destination[targetIndex++] = 255;
                }
                else
                {
                    double yellow = 1d - blue / 255d;
                    double magenta = 1d - green / 255d;
                    double cyan = 1d - red / 255d;
                    // K is the smallest ink amount. Example: pure red (255, 0, 0) gives cyan 0,
                    // magenta 1, yellow 1 and black 0, which is written as 255, 0, 0, 255.
                    double black = Math.Min(Math.Min(Math.Min(1d, cyan), magenta), yellow);
                    cyan = (cyan - black) / (1d - black);
                    magenta = (magenta - black) / (1d - black);
                    yellow = (yellow - black) / (1d - black);
                    destination[targetIndex++] = (byte)Math.Max(0d, Math.Min(255d, 255d * (1d - cyan) * (1d - black)));
                    destination[targetIndex++] = (byte)Math.Max(0d, Math.Min(255d, 255d * (1d - magenta) * (1d - black)));
                    destination[targetIndex++] = (byte)Math.Max(0d, Math.Min(255d, 255d * (1d - yellow) * (1d - black)));
                    destination[targetIndex++] = (byte)Math.Max(0d, Math.Min(255d, 255d * (1d - black)));
                }
            }
        }
    }

    protected override void ConvertRgb565(byte[] source, int sourceOffset, int sourceLeft, int width, int height, byte[] destination, int destinationOffset, int destinationStride)
    {
        for (int row = 0; row < height; row++)
        {
            int rowStart = sourceOffset + SourceStride * row;
            int targetIndex = row * destinationStride + destinationOffset;
            int byteOffset = 0;
            for (int pixel = 0; pixel < width; byteOffset += 2, pixel++)
            {
                int value = source[rowStart + byteOffset] | source[rowStart + byteOffset + 1] << 8;
                byte red = (byte)(8.225806451612904 * ((value & 0xF800) >> 11) + 0.5);
                // The 6-bit green field is scaled by about 255/63, for example 63 becomes 255.
                byte green = (byte)(4.0476190476190474 * ((value & 0x07E0) >> 5) + 0.5);
                byte blue = (byte)(8.225806451612904 * (value & 0x001F) + 0.5);

                // The same two special cases as the 555 path: black avoids the zero divisor, and
                // white writes 255 in all four bytes.
                if (blue == 0 && green == 0 && red == 0)
                {
                    destination[targetIndex++] = 0;
                    destination[targetIndex++] = 0;
                    destination[targetIndex++] = 0;
                    destination[targetIndex++] = 0;
                    continue;
                }

                if (blue == 255 && green == 255 && red == 255)
                {
                    destination[targetIndex++] = 255;
                    destination[targetIndex++] = 255;
                    destination[targetIndex++] = 255;
                    destination[targetIndex++] = 255;
                }
                else
                {
                    double yellow = 1d - blue / 255d;
                    double magenta = 1d - green / 255d;
                    double cyan = 1d - red / 255d;
                    // From here on the steps match the 555 path exactly; only the unpacking above
                    // differs.
                    double black = Math.Min(Math.Min(Math.Min(1d, cyan), magenta), yellow);
                    cyan = (cyan - black) / (1d - black);
                    magenta = (magenta - black) / (1d - black);
                    yellow = (yellow - black) / (1d - black);
                    destination[targetIndex++] = (byte)Math.Max(0d, Math.Min(255d, 255d * (1d - cyan) * (1d - black)));
                    destination[targetIndex++] = (byte)Math.Max(0d, Math.Min(255d, 255d * (1d - magenta) * (1d - black)));
                    destination[targetIndex++] = (byte)Math.Max(0d, Math.Min(255d, 255d * (1d - yellow) * (1d - black)));
                    destination[targetIndex++] = (byte)Math.Max(0d, Math.Min(255d, 255d * (1d - black)));
                }
            }
        }
    }
}
