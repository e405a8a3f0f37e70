/// <summary>
/// Converts rows of 3-byte pixels into 2-byte 15-bit values, written low byte first. Dividing by
/// 8.2258… (255/31) scales each byte to 0–31. The first source byte goes to bits 0–4, the second to
/// bits 5–9 and the third to bits 10–14, and bit 15 stays zero.
/// </summary>
internal sealed class Rgb555Encoder : PixelConverterBase
{
    public Rgb555Encoder()
    {
    }

    protected override void ConvertRow(byte[] source, int sourceOffset, int sourceLength, int width, int height, byte[] destination, int destinationOffset, int destinationStride)
    {
        for (int row = 0; row < height; row++)
        {
            int rowStart = sourceOffset + rowStride * row;
            int destIndex = row * destinationStride + destinationOffset;
            for (int column = 0; column < width; column++)
            {
                int sourceIndex = column * 3 + rowStart;
                byte first = source[sourceIndex++];
                byte second = source[sourceIndex++];
                byte third = source[sourceIndex];
                // Example: 255 → 31.0 + 0.5 → 31; 128 → 15.56 + 0.5 → 16. Adding 0.5 before the
                // int cast rounds to the nearest value.
                int packed = 31 & (int)(first / 8.225806451612904 + 0.5)
                    | (31 & (int)(second / 8.225806451612904 + 0.5)) << 5
                    | (31 & (int)(third / 8.225806451612904 + 0.5)) << 10;
                destination[destIndex++] = (byte)packed;
                destination[destIndex++] = (byte)((packed & 65280) >> 8);
            }
        }
    }
}
