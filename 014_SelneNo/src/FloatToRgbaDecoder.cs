/// <summary>
/// Reads each pixel as a four-byte float in BitConverter's machine byte order and truncates it to a
/// byte. That value fills the first three channels and the fourth is 255, so 127.9 becomes (127,
/// 127, 127, 255).
/// </summary>
internal sealed class FloatToRgbaDecoder : RowConverterBase {
    protected override void ConvertFloatToRgba(byte[] source, int sourceIndex, int startX, int width, int height, byte[] destination, int destinationIndex, int destinationStride) {
        for (int row = 0; row < height; row++) {
            int rowStart = sourceIndex + SourceStride * row;
            int target = row * destinationStride + destinationIndex;
            int position = rowStart;
            for (int column = 0; column < width; column++) {
                byte value = (byte)System.BitConverter.ToSingle(source, position);
                destination[target++] = value;
                destination[target++] = value;
                destination[target++] = value;
                destination[target++] = 255;
                position += 4;
            }
        }
    }
}
