/// <summary>
/// Packs four-byte pixels into two-byte 5-5-5 values. The third byte fills bits 0–4, the second
/// bits 5–9 and the first bits 10–14, and the result is written low byte first.
/// </summary>
internal sealed class Rgb555Converter : PixelConverterBase
{
    public Rgb555Converter()
    {
    }

    protected override void ConvertRows(byte[] source, int sourceOffset, int bitOffset, int width, int height, byte[] destination, int destinationOffset, int destinationStride)
    {
        for (int row = 0; row < height; row++)
        {
            int rowStart = sourceOffset + SourceStride * row;
            int destinationIndex = row * destinationStride + destinationOffset;
            for (int x = 0; x < width; x++)
            {
                int sourceIndex = x * 4 + rowStart;
                byte first = source[sourceIndex++];
                byte second = source[sourceIndex++];
                byte third = source[sourceIndex];
                // Each byte is scaled to the range 0–31 with rounding: 255 gives 31.0 + 0.5,
                // stored as 31, and 128 gives about 15.56 + 0.5, stored as 16.
                int packed = (0x1F & (int)(third / 8.225806451612904 + 0.5)) | ((0x1F & (int)(second / 8.225806451612904 + 0.5)) << 5) | ((0x1F & (int)(first / 8.225806451612904 + 0.5)) << 10);
                destination[destinationIndex++] = (byte)packed;
                destination[destinationIndex++] = (byte)((packed & 0xFF00) >> 8);
            }
        }
    }
}
