/// <summary>
/// Converts 4-byte YCCK pixels to CMYK. Luma and the two chroma bytes are turned into RGB with the
/// JPEG inverse-YCbCr formulas, and each result is inverted into cyan, magenta or yellow and
/// clamped to 0-255. The black byte is copied unchanged.
/// </summary>
internal sealed class YcckToCmykRowConverter : PixelConverter2 {
    public YcckToCmykRowConverter() {
    }
    protected override void ConvertRows(byte[] source, int sourceOffset, int sourceBitOffset, int width, int height, byte[] destination, int destinationOffset, int destinationStride) {
        for (int row = 0; row < height; row++) {
            int sourceIndex = sourceOffset + this.sourceStride * row;
            int destinationIndex = row * destinationStride + destinationOffset;
            for (int column = 0; column < width; column++) {
                byte luma = source[sourceIndex++];
                byte blueDifference = source[sourceIndex++];
                byte redDifference = source[sourceIndex++];
                byte black = source[sourceIndex++];
                // The constants fold in the 128 offset of the chroma channels, for example 1.402 ×
                // 128 = 179.456. With luma 128 and both chroma bytes at 128, red is 128 and cyan
                // becomes 127.
                double cyan = 255d - (luma + redDifference * 1.402 - 179.456);
                double magenta = 255d - (luma - 0.34414 * blueDifference - 0.71414 * redDifference + 135.45984);
                double yellow = 255d - (luma + 1.7718 * blueDifference - 226.816);
                destination[destinationIndex++] = (byte)System.Math.Max(0d, System.Math.Min(255d, cyan));
                destination[destinationIndex++] = (byte)System.Math.Max(0d, System.Math.Min(255d, magenta));
                destination[destinationIndex++] = (byte)System.Math.Max(0d, System.Math.Min(255d, yellow));
                destination[destinationIndex++] = black;
            }
        }
    }
}
