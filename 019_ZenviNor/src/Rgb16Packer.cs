/// <summary>
/// Packs three-byte pixels into 15-bit values stored in two bytes.
/// </summary>
internal sealed class Rgb16Packer : GrayscaleConverterBase
{
    public Rgb16Packer()
    {
    }

    /// <summary>
    /// Reads three bytes per pixel, at column * 3 from each row start, and packs them into 15 bits
    /// written low byte first. The first byte goes to bits 0-4 and the third to bits 10-14, each
    /// rounded from 0..255 to 0..31 by dividing by 255/31.
    /// </summary>
    protected override void ConvertRows(byte[] source, int sourceOffset, int sourceLength, int width, int height, byte[] destination, int destinationOffset, int destinationStride)
    {
        for (int row = 0; row < height; row++)
        {
            int rowStart = sourceOffset + SourceStride * row;
            int destinationIndex = row * destinationStride + destinationOffset;
            for (int column = 0; column < width; column++)
            {
                int sourceIndex = column * 3 + rowStart;
                byte first = source[sourceIndex++];
                byte second = source[sourceIndex++];
                byte third = source[sourceIndex];
                // Bytes 255, 0, 128 give 31, 0 and 16 (128 / 8.2258 + 0.5 = 16.06), so packed is
                // 31 | 16 << 10 = 0x401F, written as 0x1F, 0x40.
                int packed = 31 & (int)(first / 8.225806451612904 + 0.5)
                    | (31 & (int)(second / 8.225806451612904 + 0.5)) << 5
                    | (31 & (int)(third / 8.225806451612904 + 0.5)) << 10;
                destination[destinationIndex++] = (byte)packed;
                destination[destinationIndex++] = (byte)((packed & 0xFF00) >> 8);
            }
        }
    }
}
