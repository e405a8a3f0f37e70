/// <summary>
/// Copies source bytes 0, 2, 4 and so on to destination from index 0 across the whole source array;
/// index, size and stride arguments are not read.
/// </summary>
internal sealed class EveryOtherByteDecoder : RowConverterBase {
    protected override void DecodeEveryOtherByte(byte[] source, int sourceIndex, int startX, int width, int height, byte[] destination, int destinationIndex, int destinationStride) {
        int target = 0;
        int position = 0;
        while (position < source.Length) {
            destination[target++] = source[position];
            position += 2;
        }
    }
}
