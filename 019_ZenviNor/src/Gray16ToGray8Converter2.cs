/// <summary>
/// Copies the first byte of every 2-byte pair in the whole source array to consecutive destination
/// bytes from index 0. The offset, size and stride arguments play no part.
/// </summary>
internal sealed class Gray16ToGray8Converter2 : PixelConverterBase
{
    public Gray16ToGray8Converter2()
    {
    }

    protected override void ConvertRows(
      byte[] source,
      int sourceOffset,
      int startBit,
      int width,
      int height,
      byte[] destination,
      int destinationOffset,
      int destinationStride)
    {
        int destinationIndex = 0;
        for (int sourceIndex = 0; sourceIndex < source.Length; sourceIndex += 2)
            destination[destinationIndex++] = source[sourceIndex];
    }
}
