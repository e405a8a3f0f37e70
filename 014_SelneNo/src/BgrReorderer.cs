/// <summary>
/// Reverses the byte order of each three-byte pixel, row by row: row r is read from sourceIndex + r
/// × SourceStride and written from destinationIndex + r × destinationStride, so source bytes (10,
/// 20, 30) become (30, 20, 10). startX is not read.
/// </summary>
internal sealed class BgrReorderer : RowConverterBase {
    protected override void ReorderChannels(byte[] source, int sourceIndex, int startX, int width, int height, byte[] destination, int destinationIndex, int destinationStride) {
        for (int row = 0; row < height; row++) {
            int rowStart = sourceIndex + SourceStride * row;
            int target = row * destinationStride + destinationIndex;
            int position = rowStart;
            for (int column = 0; column < width; column++) {
                byte first = source[position++];
                byte second = source[position++];
                byte third = source[position++];
                destination[target++] = third;
                destination[target++] = second;
                destination[target++] = first;
            }
        }
    }
}
