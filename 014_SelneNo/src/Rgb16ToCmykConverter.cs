using System;
using SelneNo;

/// <summary>
/// Converts rows of little-endian 16-bit RGB pixels, 5-5-5 in ProcessRowDefault and 5-6-5 in
/// ProcessRow565, into 4-byte pixels. Each channel is scaled to 8 bits and then taken through cyan,
/// magenta, yellow and black and back again. The first three output bytes reproduce red, green and
/// blue up to truncation, and the fourth equals 255 * (1 - black), which is the largest of the
/// three channels. Pure black and pure white are written directly.
/// </summary>
internal sealed class Rgb16ToCmykConverter : DualModePixelProcessor
{
    public Rgb16ToCmykConverter() : base()
    {
    }

    protected override void ProcessRowDefault(byte[] source, int sourceOffset, int sourceBitOffset, int width, int rows, byte[] destination, int destinationOffset, int destinationStride)
    {
        int destinationIndex, row, rowStart;
        double black;
        for (row = 0; row < rows; row++)
        {
            int pixelOffset;
            double yellow, magenta, cyan;
            int column, pixel;
            byte red, green, blue;
            rowStart = sourceOffset + sourceStride * row;
            destinationIndex = row * destinationStride + destinationOffset;
            pixelOffset = 0;
            for (column = 0; column < width; column++)
            {
                // Low byte first; masks 31744, 992 and 31 take bits 10-14, 5-9 and 0-4, and the
                // top bit is ignored.
                pixel = source[rowStart + pixelOffset] | (source[rowStart + pixelOffset + 1] << 8);
                // 8.2258 is 255 / 31, so a 5-bit 31 becomes 255 and 16 becomes 132.
                red = (byte) (8.225806451612904 * ((pixel & 31744) >> 10) + 0.5);
                green = (byte) (8.225806451612904 * ((pixel & 992) >> 5) + 0.5);
                blue = (byte) (8.225806451612904 * (pixel & 31) + 0.5);
                // Black would make 1 - black zero in the divisions below, so it is written as four
                // zero bytes; only all three channels at 0 give black = 1.
                if (blue == 0 && green == 0 && red == 0)
                {
                    destination[destinationIndex++] = 0;
                    destination[destinationIndex++] = 0;
                    destination[destinationIndex++] = 0;
                    destination[destinationIndex++] = 0;
                }
                else if (blue == 255 && green == 255 && red == 255)
                {
                    // Here black is 0, and the general formula would also give four 255 bytes.
                    destination[destinationIndex++] = 255;
                    destination[destinationIndex++] = 255;
                    destination[destinationIndex++] = 255;
                    destination[destinationIndex++] = 255;
                }
                else
                {
                    yellow = 1 - blue / 255.0;
                    magenta = 1 - green / 255.0;
                    cyan = 1 - red / 255.0;
                    // black is the smallest of cyan, magenta and yellow, which equals 1 minus the
                    // largest channel over 255.
                    black = Math.Min(Math.Min(Math.Min(1, cyan), magenta), yellow);
                    // Removing black and dividing by 1 - black puts each ink on a 0..1 scale over
                    // the part that is not black.
                    cyan = (cyan - black) / (1 - black);
                    magenta = (magenta - black) / (1 - black);
                    yellow = (yellow - black) / (1 - black);
                    // Multiplying by (1 - black) undoes the division, so this is 255 * (1 - cyan),
                    // that is red, clamped before the cast so it cannot wrap. Example: red 255,
                    // green 0, blue 0 gives black 0 and bytes 255, 0, 0, 255.
                    byte redValue = (byte) Math.Max(0, Math.Min(255, 255 * (1 - cyan) * (1 - black)));
                    byte greenValue = (byte) Math.Max(0, Math.Min(255, 255 * (1 - magenta) * (1 - black)));
                    byte blueValue = (byte) Math.Max(0, Math.Min(255, 255 * (1 - yellow) * (1 - black)));
                    byte keyValue = (byte) Math.Max(0, Math.Min(255, 255 * (1 - black)));
                    destination[destinationIndex++] = redValue;
                    destination[destinationIndex++] = greenValue;
                    destination[destinationIndex++] = blueValue;
                    destination[destinationIndex++] = keyValue;
                }
                // Pixels are 2 bytes apart, matching the two bytes read above.
                pixelOffset += 2;
            }
        }
    }

    /// <summary>
    /// Same steps as ProcessRowDefault, only with the 5-6-5 split of the word.
    /// </summary>
    protected override void ProcessRow565(byte[] source, int sourceOffset, int sourceBitOffset, int width, int rows, byte[] destination, int destinationOffset, int destinationStride)
    {
        int destinationIndex, row, rowStart;
        double black;
        for (row = 0; row < rows; row++)
        {
            int pixelOffset;
            double yellow, magenta, cyan;
            int column, pixel;
            byte red, green, blue;
            rowStart = sourceOffset + sourceStride * row;
            destinationIndex = row * destinationStride + destinationOffset;
            pixelOffset = 0;
            for (column = 0; column < width; column++)
            {
                pixel = source[rowStart + pixelOffset] | (source[rowStart + pixelOffset + 1] << 8);

                // Masks 63488, 2016 and 31 take bits 11-15, 5-10 and 0-4; green uses 255 / 63, so
                // 63 maps to 255.
                red = (byte) (8.225806451612904 * ((pixel & 63488) >> 11) + 0.5);
                green = (byte) (4.0476190476190474 * ((pixel & 2016) >> 5) + 0.5);
                blue = (byte) (8.225806451612904 * (pixel & 31) + 0.5);
                if (blue == 0 && green == 0 && red == 0)
                {
                    destination[destinationIndex++] = 0;
                    destination[destinationIndex++] = 0;
                    destination[destinationIndex++] = 0;
                    destination[destinationIndex++] = 0;
                }
                else if (blue == 255 && green == 255 && red == 255)
                {
                    destination[destinationIndex++] = 255;
                    destination[destinationIndex++] = 255;
                    destination[destinationIndex++] = 255;
                    destination[destinationIndex++] = 255;
                }
                else
                {
                    yellow = 1 - blue / 255.0;
                    magenta = 1 - green / 255.0;
                    cyan = 1 - red / 255.0;
                    black = Math.Min(Math.Min(Math.Min(1, cyan), magenta), yellow);
                    cyan = (cyan - black) / (1 - black);
                    magenta = (magenta - black) / (1 - black);
                    yellow = (yellow - black) / (1 - black);
                    byte redValue = (byte) Math.Max(0, Math.Min(255, 255 * (1 - cyan) * (1 - black)));
                    byte greenValue = (byte) Math.Max(0, Math.Min(255, 255 * (1 - magenta) * (1 - black)));
                    byte blueValue = (byte) Math.Max(0, Math.Min(255, 255 * (1 - yellow) * (1 - black)));
                    byte keyValue = (byte) Math.Max(0, Math.Min(255, 255 * (1 - black)));
                    destination[destinationIndex++] = redValue;
                    destination[destinationIndex++] = greenValue;
                    destination[destinationIndex++] = blueValue;
                    destination[destinationIndex++] = keyValue;
                }
                pixelOffset += 2;
            }
        }
    }
}
