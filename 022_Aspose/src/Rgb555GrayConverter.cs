/*
 * Converts rows of 16-bit 5-5-5 RGB pixels into two-byte gray-plus-alpha output. Each source pixel
 * is read as two bytes with the low byte first. Its three 5-bit channels are scaled to 0 to 255
 * and combined with fixed luminance weights, and each gray byte is followed by an alpha byte of
 * 255.
 */
using Aspose.PSD.FileFormats.Psd;

internal sealed class Rgb555GrayConverter : PixelConverterBase
{
    public Rgb555GrayConverter()
    {
    }

    protected override void ConvertRow(byte[] source, int sourceOffset, int left, int width, int height, byte[] destination, int destinationOffset, int destinationStride)
    {
        for (int row = 0; row < height; row++)
        {
            int target;
            int sourceIndex;
            int column;
            int value;
            // rowStride comes from the base class: source rows are rowStride bytes apart, while
            // destination rows are destinationStride apart.
            int rowStart = sourceOffset + (rowStride * row);

            target = (row * destinationStride) + destinationOffset;
            sourceIndex = 0;
            for (column = 0; column < width; column++)
            {
                value = source[rowStart + sourceIndex] | (source[rowStart + sourceIndex + 1] << 8);
                // 8.2258... equals 255/31 and maps a 5-bit channel from 0-31 onto 0-255; adding
                // 0.5 before the cast rounds, so 16 gives 132.1 and is stored as 132.
                byte r5 = (byte)(8.225806451612904 * ((value & 0x7C00) >> 10) + 0.5);
                byte g5 = (byte)(8.225806451612904 * ((value & 0x3E0) >> 5) + 0.5);
                byte b5 = (byte)(8.225806451612904 * (value & 0x1F) + 0.5);

                // The weighted sum is truncated, not rounded; a pure red pixel at 255 gives 54.2,
                // stored as 54.
                destination[target++] = (byte)(0.2126 * r5 + 0.7152 * g5 + 0.0722 * b5);
                destination[target++] = 255;
                sourceIndex += 2;
            }
        }
    }
}
