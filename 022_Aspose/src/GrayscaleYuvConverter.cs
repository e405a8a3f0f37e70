internal sealed class GrayscaleYuvConverter : PixelConverterBase
{
    public GrayscaleYuvConverter() {
    }
    /// <summary>
    /// Source is read as 2-byte pairs, and only the first byte of each is kept as luma. Chroma is
    /// fixed at the neutral value 128, so 4 source bytes become 6 output bytes. The offset, stride
    /// and size parameters are ignored, and output starts at index 0.
    /// </summary>
    protected override void ConvertRow(byte[] source, int sourceOffset, int sourceStride, int width, int height, byte[] destination, int destinationOffset, int destinationStride) {
        int target = 0;
        for (int i = 0; i < source.Length; i += 2) {
            destination[target] = source[i];
            destination[target + 1] = 128;
            destination[target + 2] = 128;
            target += 3;
        }
    }
}
