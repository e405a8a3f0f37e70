/// <summary>
/// Turns four-byte pixels into three-byte pixels by writing the first three bytes in reverse order
/// and skipping the fourth, so (10, 20, 30, 99) becomes (30, 20, 10). Each row starts at
/// sourceIndex + row × SourceStride and destinationIndex + row × destinationStride.
/// </summary>
internal sealed class BgrxToRgbConverter : RowConverterBase {
    protected override void ConvertBgrxToRgb(byte[] source, int sourceIndex, int startX, int width, int height, byte[] destination, int destinationIndex, int destinationStride) {
        for (int row = 0; row < height; row++) {
            int rowStart = sourceIndex + SourceStride * row;
            int target = row * destinationStride + destinationIndex;
            int position = rowStart;
            for (int column = 0; column < width; column++) {
                byte first = source[position++];
                byte second = source[position++];
                byte third = source[position++];
                position++;
                destination[target++] = third;
                destination[target++] = second;
                destination[target++] = first;
            }
        }
    }
}
