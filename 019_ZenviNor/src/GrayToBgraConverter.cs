/// <summary>
/// Expands 8-bit gray pixels into four-byte pixels by copying each gray byte into all four
/// destination bytes, row by row.
/// </summary>
internal sealed class GrayToBgraConverter : FloatConverterBase {
    protected override void ExpandGray8ToBgra32(byte[] source, int sourceOffset, int sourceBitOffset, int width, int height, byte[] destination, int destinationOffset, int destinationStride) {
        for (int row = 0; row < height; row++) {
            // Source rows sit bdda bytes apart, so row 2 begins at sourceOffset + 2 * bdda.
            int sourceRowStart = sourceOffset + bdda * row;
            // Destination rows use their own stride.
            int target = row * destinationStride + destinationOffset;
            for (int column = 0; column < width; column++) {
                byte gray = source[column + sourceRowStart];
                destination[target++] = gray;
                destination[target++] = gray;
                destination[target++] = gray;
                destination[target++] = gray;
            }
        }
    }
}
