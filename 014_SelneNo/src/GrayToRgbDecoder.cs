/// <summary>
/// Spreads each one-byte sample into three equal bytes, so 0x40 becomes (0x40, 0x40, 0x40). Sample
/// c of row r sits at sourceIndex + r × SourceStride + c, and output row r starts at
/// destinationIndex + r × destinationStride.
/// </summary>
internal sealed class GrayToRgbDecoder : RowConverterBase {
    protected override void ExpandGrayToRgb(byte[] source, int sourceIndex, int startX, int width, int height, byte[] destination, int destinationIndex, int destinationStride) {
        {
            int target;
            int row = 0;
            for (; row < height; row++) {
                int column;
                byte value;
                int rowStart = sourceIndex + SourceStride * row;
                target = row * destinationStride + destinationIndex;
                for (column = 0; column < width; column++) {
                    int position = column + rowStart;
                    value = source[position];
                    destination[target++] = value;
                    destination[target++] = value;
                    destination[target++] = value;
                }
            }
        }
    }
}
