/// <summary>
/// Expands 2-byte-per-pixel gray rows into 16-bit 5-5-5 pixels. The first byte of each pixel is
/// reduced to 5 bits and repeated in all three fields, and the second byte is not read.
/// </summary>
internal sealed class GrayscaleToRgb555Converter : PixelConverter2
{
    private const double ChannelStep = 8.225806451612904;

    public GrayscaleToRgb555Converter()
    {
    }

    protected override void ConvertRows(byte[] source, int sourceOffset, int sourceBitOffset, int width, int height, byte[] destination, int destinationOffset, int destinationStride)
    {
        for (int row = 0; row < height; row++)
        {
            int rowStart = sourceOffset + this.sourceStride * row;
            int destinationIndex = row * destinationStride + destinationOffset;

            for (int column = 0; column < width; column++)
            {
                // The gray level is scaled from [0,255] to [0,31] and used for all three channels.
                int offset = (column * 2) + rowStart;
                byte value = source[offset];
                int level = 31 & (int)(value / ChannelStep + 0.5);
                // Example: gray 200 gives 200 / 8.226 + 0.5 = 24.8, which truncates to 24. Then
                // packed = 24 | 768 | 24576 = 0x6318, written as 0x18 followed by 0x63.
                int packed = level | (level << 5) | (level << 10);
                destination[destinationIndex++] = (byte)packed;
                destination[destinationIndex++] = (byte)((packed & 0xff00) >> 8);
            }
        }
    }
}
