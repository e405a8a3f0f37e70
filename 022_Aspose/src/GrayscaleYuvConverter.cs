internal sealed class GrayscaleYuvConverter : PixelConverterBase
{
    public GrayscaleYuvConverter() {
    }
    /// <summary>
    /// Source is read as 2-byte pairs, and only the first byte of each is kept as luma. Chroma is
    /// fixed at the neutral value 128, so 4 source bytes become 6 output bytes. Rows are read from
    /// the source offset and rowStride and written at the destination offset and stride.
    /// </summary>
    protected override void ConvertRow(byte[] source, int sourceOffset, int sourceStride, int width, int height, byte[] destination, int destinationOffset, int destinationStride) {
        for (int row = 0; row < height; row++) {
            int i = sourceOffset + rowStride * row;
            int target = row * destinationStride + destinationOffset;
            for (int column = 0; column < width; column++, i += 2) {
                destination[target] = source[i];
                destination[target + 1] = 128;
                destination[target + 2] = 128;
                target += 3;
            }
        }
    }
}
