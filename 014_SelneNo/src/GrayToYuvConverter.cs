internal sealed class GrayToYuvConverter : RowConverterBase {
    /// <summary>
    /// Turns every second source byte into Y with neutral U and V of 128, over the whole source
    /// array and ignoring the index and size arguments.
    /// </summary>
    protected override void ExpandGrayToYuv(byte[] source, int sourceIndex, int startX, int width, int height, byte[] destination, int destinationIndex, int destinationStride) {
        int target = 0;
        int position = 0;
        while (position < source.Length) {
            destination[target] = source[position];
            destination[target + 1] = 128;
            destination[target + 2] = 128;
            target += 3;
            position += 2;
        }
    }
}
