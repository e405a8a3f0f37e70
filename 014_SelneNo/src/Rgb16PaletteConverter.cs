/*
 * Maps 16-bit RGB pixels, read as little-endian 5-5-5 or 5-6-5 words, to the nearest palette index
 * and packs those indices into bytes. OnInitialized chooses the layout from targetFormat, and
 * ConvertBits dispatches on it; the two converters differ only in how they split the word. Each
 * channel is scaled to 8 bits, made opaque and matched through paletteMap, and indices fill
 * pendingByte from the top until it is written.
 */
using SelneNo;

internal sealed partial class Rgb16PaletteConverter : BitPackedConverter
{
    public Rgb16PaletteConverter() : base()
    {
    }

    protected override void OnInitialized()
    {
        base.OnInitialized();
        useRgb565 = (targetFormat == PixelDataFormat.Rgb16Bpp565);
    }

    protected override void ConvertBits(byte[] source, int sourceOffset, int sourceBitOffset, int width, int rows, byte[] destination, int destinationOffset, int destinationStride, int startShift)
    {
        if (useRgb565)
        {
            ConvertRgb565(source, sourceOffset, sourceBitOffset, width, rows, destination, destinationOffset, destinationStride, startShift);
            return;
        }
        ConvertRgb555(source, sourceOffset, sourceBitOffset, width, rows, destination, destinationOffset, destinationStride, startShift);
    }

    private void ConvertRgb555(byte[] source, int sourceOffset, int sourceBitOffset, int width, int rows, byte[] destination, int destinationOffset, int destinationStride, int startShift)
    {
        int row, shift, column, pixel;
        int rowStart, destinationIndex;
        int pixelOffset, red, green, index;
        for (row = 0; row < rows; row++)
        {
            rowStart = sourceOffset + sourceStride * row;
            destinationIndex = row * destinationStride + destinationOffset;
            shift = startShift;
            for (column = 0; column < width; column++)
            {
                pixelOffset = column * bytesPerSample;
                pixel = (source[rowStart + pixelOffset]) | (source[rowStart + pixelOffset + 1] << 8);

                // 8.2258 is 255 / 31, scaling a 5-bit value to 8 bits with rounding: 31 gives 255
                // and 16 gives 132. The top bit of the word is ignored.
                red = (int) (8.225806451612904 * ((pixel & 0x7c00) >> 10) + 0.5);
                green = (int) (8.225806451612904 * ((pixel & 0x3e0) >> 5) + 0.5);

                int blue = (int) (8.225806451612904 * (pixel & 0x1f) + 0.5);
                // -0x1000000 sets alpha to 0xFF, so every color looked up is opaque.
                int argb = -0x1000000 | (red << 16) | (green << 8) | blue;
                index = paletteMap.GetNearestColorIndex(argb);
                if (index > maxValue)
                    index = quality;

                // The cast keeps only the low 8 bits of the shifted index.
                byte bits = (byte) (index << shift);
                pendingByte |= bits;
                shift -= bitStep;
                // A byte is written when full or at the row's last pixel, so rows never share a
                // byte. Example: with 4-bit indices and startShift 4, pixels go to shifts 4 and 0,
                // and the byte is written once shift reaches -4.
                if ((shift < 0) || ((column + 1) == width))
                {
                    // Only a row's first byte starts at startShift; later bytes start at
                    // unusedBits.
                    shift = unusedBits;
                    destination[destinationIndex++] = pendingByte;
                    pendingByte = 0;
                }
            }
        }
    }

    private void ConvertRgb565(byte[] source, int sourceOffset, int sourceBitOffset, int width, int rows, byte[] destination, int destinationOffset, int destinationStride, int startShift)
    {
        int row, shift, column, pixel;
        int rowStart, destinationIndex;
        int pixelOffset, red, green, index;
        for (row = 0; row < rows; row++)
        {
            rowStart = sourceOffset + sourceStride * row;
            destinationIndex = row * destinationStride + destinationOffset;
            shift = startShift;
            for (column = 0; column < width; column++)
            {
                pixelOffset = column * bytesPerSample;
                pixel = (source[rowStart + pixelOffset]) | (source[rowStart + pixelOffset + 1] << 8);

                red = (int) (8.225806451612904 * ((pixel & 0xf800) >> 11) + 0.5);
                // 4.0476 is 255 / 63 for the 6-bit green field, so 63 maps to 255 and 32 to 130.
                green = (int) (4.0476190476190474 * ((pixel & 0x7e0) >> 5) + 0.5);

                int blue = (int) (8.225806451612904 * (pixel & 0x1f) + 0.5);
                int argb = -0x1000000 | (red << 16) | (green << 8) | blue;
                index = paletteMap.GetNearestColorIndex(argb);
                if (index > maxValue)
                {
                    index = quality;
                }
                byte bits = (byte) (index << shift);
                pendingByte |= bits;
                shift -= bitStep;
                if ((shift < 0) || ((column + 1) == width))
                {
                    shift = unusedBits;
                    destination[destinationIndex++] = pendingByte;
                    pendingByte = 0;
                }
            }
        }
    }
}
