/*
 * Converts 16-bit pixels into packed palette indices. Each pixel is expanded to an opaque ARGB
 * color and matched to the nearest palette entry, and its index is shifted into a byte that is
 * written once full. Initialize picks the 565 or 555 bit layout from pixelFormat, and
 * ConvertPackedRows dispatches to the matching loop. The two loops differ only in how the 16-bit
 * value is split into channels.
 */
using SelneNo;

internal sealed class IndexedPixelWriter : IndexedConverterBase
{
    /// <summary>
    /// False until Initialize runs, so the 555 layout is used before then.
    /// </summary>
    private bool useRgb565Layout;

    /// <summary>
    /// Holds the bits of the byte being assembled; each flush resets it to zero, so it is empty
    /// between rows.
    /// </summary>
    private byte pendingByte;

    public IndexedPixelWriter()
    {
        useRgb565Layout = false;
    }

    protected override void Initialize()
    {
        base.Initialize();
        useRgb565Layout = pixelFormat == PixelDataFormat.Rgb16Bpp565;
    }

    protected override void ConvertPackedRows(byte[] source, int sourceOffset, int sourceLength, int width, int height, byte[] destination, int destinationOffset, int destinationStride, int firstShift)
    {
        if (useRgb565Layout)
        {
            WriteRgb565Rows(source, sourceOffset, sourceLength, width, height, destination, destinationOffset, destinationStride, firstShift);
        }
        else
        {
            WriteRgb555Rows(source, sourceOffset, sourceLength, width, height, destination, destinationOffset, destinationStride, firstShift);
        }
    }

    private void WriteRgb555Rows(byte[] source, int sourceOffset, int sourceLength, int width, int height, byte[] destination, int destinationOffset, int destinationStride, int firstShift)
    {
        for (int y = 0; y < height; y++)
        {
            int rowStart = sourceOffset + sourceStride * y;
            int target = y * destinationStride + destinationOffset;
            int shift = firstShift;
            for (int x = 0; x < width; x++)
            {
                int offset = x * sourcePixelSize;
                // The two source bytes form a little-endian 16-bit value.
                int value = source[rowStart + offset] | (source[rowStart + offset + 1] << 8);
                // Each 5-bit channel is scaled and rounded: 31 gives 255 and 16 gives 132.
                int red = (int)(8.225806451612904 * ((value & 0x7C00) >> 10) + 0.5);
                int green = (int)(8.225806451612904 * ((value & 0x3E0) >> 5) + 0.5);
                int blue = (int)(8.225806451612904 * (value & 0x1F) + 0.5);
                int argb = unchecked((int)0xFF000000) | (red << 16) | (green << 8) | blue;
                int index = palette.GetNearestColorIndex(argb);
                // Indices beyond maxPaletteIndex are replaced by fallbackIndex.
                if (index > maxPaletteIndex)
                {
                    index = fallbackIndex;
                }

                // Pixels fill the byte from firstShift downward: with 4 bits per pixel and a first
                // shift of 4, pixel 0 sets the high nibble and pixel 1 the low nibble, then the
                // shift drops to -4 and the byte is written.
                pendingByte |= (byte)(index << shift);
                shift -= bitsPerPixel;
                // A row's last pixel also flushes a partial byte, so each row ends on a byte
                // boundary and no bits carry into the next row.
                if (shift < 0 || x + 1 == width)
                {
                    shift = startShift;
                    destination[target++] = pendingByte;
                    pendingByte = 0;
                }
            }
        }
    }

    private void WriteRgb565Rows(byte[] source, int sourceOffset, int sourceLength, int width, int height, byte[] destination, int destinationOffset, int destinationStride, int firstShift)
    {
        for (int y = 0; y < height; y++)
        {
            int rowStart = sourceOffset + sourceStride * y;
            int target = y * destinationStride + destinationOffset;
            int shift = firstShift;
            for (int x = 0; x < width; x++)
            {
                int offset = x * sourcePixelSize;
                int value = source[rowStart + offset] | (source[rowStart + offset + 1] << 8);
                // Red sits in bits 11–15 and blue in bits 0–4, each 5 bits wide.
                int red = (int)(8.225806451612904 * ((value & 0xF800) >> 11) + 0.5);
                // Green has 6 bits here: 63 × 4.0476 rounds to 255, and 32 gives 130.
                int green = (int)(4.0476190476190474 * ((value & 0x7E0) >> 5) + 0.5);
                int blue = (int)(8.225806451612904 * (value & 0x1F) + 0.5);
                int argb = unchecked((int)0xFF000000) | (red << 16) | (green << 8) | blue;
                int index = palette.GetNearestColorIndex(argb);
                if (index > maxPaletteIndex)
                {
                    index = fallbackIndex;
                }

                pendingByte |= (byte)(index << shift);
                shift -= bitsPerPixel;
                if (shift < 0 || x + 1 == width)
                {
                    shift = startShift;
                    destination[target++] = pendingByte;
                    pendingByte = 0;
                }
            }
        }
    }
}
