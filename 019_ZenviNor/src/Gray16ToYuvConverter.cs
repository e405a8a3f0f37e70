internal sealed class Gray16ToYuvConverter : FloatConverterBase
{
    public Gray16ToYuvConverter()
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
        // Walks the whole source array and ignores offsets, width and height. The first byte of
        // each 2-byte sample becomes luma, and both chroma bytes are set to neutral 128.
        int destinationIndex = 0;
        for (int sourceIndex = 0; sourceIndex < source.Length; sourceIndex += 2)
        {
            destination[destinationIndex] = source[sourceIndex];
            destination[destinationIndex + 1] = (byte) 128;
            destination[destinationIndex + 2] = (byte) 128;
            destinationIndex += 3;
        }
    }
}
