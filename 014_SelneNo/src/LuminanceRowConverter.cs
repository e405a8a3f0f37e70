/// <summary>
/// Turns 4-byte pixels, read as blue, green, red and an unused fourth byte, into two-byte
/// gray-plus-alpha pixels. Gray uses the Rec. 709 luma weights, and alpha is always 255.
/// </summary>
internal sealed class LuminanceRowConverter : PixelConverter2 {
    public LuminanceRowConverter() {
    }
    protected override void ConvertRows(byte[] source, int sourceOffset, int sourceBitOffset, int width, int height, byte[] destination, int destinationOffset, int destinationStride) {
        for (int row = 0; row < height; row++) {
            int sourceIndex = sourceOffset + this.sourceStride * row;
            int destinationIndex = row * destinationStride + destinationOffset;
            for (int column = 0; column < width; column++) {
                byte blue = source[sourceIndex++];
                byte green = source[sourceIndex++];
                byte red = source[sourceIndex++];
                sourceIndex++;
                // The weights sum to 1, so the result stays within 0-255. The cast truncates: pure
                // red 255 gives 54.2, stored as 54.
                destination[destinationIndex++] = (byte)(0.2126 * red + 0.7152 * green + 0.0722 * blue);
                destination[destinationIndex++] = 255;
            }
        }
    }
}
