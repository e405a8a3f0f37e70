internal sealed class GrayToYuvConverter : RowConverterBase {
    /// <summary>
    /// Turns every second source byte into Y with neutral U and V of 128, row by row from the
    /// source index and row stride to the destination index and stride.
    /// </summary>
    protected override void ExpandGrayToYuv(byte[] source, int sourceIndex, int startX, int width, int height, byte[] destination, int destinationIndex, int destinationStride) {
        for (int row = 0; row < height; row++) {
            int target = row * destinationStride + destinationIndex;
            int position = sourceIndex + SourceStride * row;
            for (int column = 0; column < width; column++) {
                destination[target] = source[position];
                destination[target + 1] = 128;
                destination[target + 2] = 128;
                target += 3;
                position += 2;
            }
        }
    }
}
