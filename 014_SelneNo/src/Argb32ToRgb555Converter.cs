/// <summary>
/// Packs 4-byte-per-pixel rows into 16-bit 5-5-5 pixels. The fourth byte of each pixel is skipped,
/// and each of the first three is reduced to 5 bits. Every result is written as two bytes, low byte
/// first. Source rows advance by sourceStride and output rows by destinationStride.
/// </summary>
internal sealed class Argb32ToRgb555Converter : PixelConverter2
{
    /// <summary>
    /// Equals 255/31. A byte of 255 gives 31 + 0.5, which truncates to 31; a byte of 128 gives
    /// 15.56 + 0.5, which truncates to 16.
    /// </summary>
    private const double ChannelStep = 8.225806451612904;

    public Argb32ToRgb555Converter()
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
                int sourceIndex = column * 4 + rowStart;
                byte first = source[sourceIndex++];
                byte second = source[sourceIndex++];
                byte third = source[sourceIndex];

                // Each channel is scaled from [0,255] to [0,31].
                int packed = (31 & (int)(third / ChannelStep + 0.5))
                             | ((31 & (int)(second / ChannelStep + 0.5)) << 5)
                             | ((31 & (int)(first / ChannelStep + 0.5)) << 10);
                // The third byte lands in bits 0-4 and the first byte in bits 10-14, so bit 15 of
                // the packed value is always 0.
                destination[destinationIndex++] = (byte)packed;
                destination[destinationIndex++] = (byte)((packed & 0xff00) >> 8);
            }
        }
    }
}
