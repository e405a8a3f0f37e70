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
        // Walks width samples of each of the height rows. The first byte of each 2-byte sample
        // becomes luma, and both chroma bytes are set to neutral 128.
        for (int row = 0; row < height; row++)
        {
            int destinationIndex = row * destinationStride + destinationOffset;
            int sourceIndex = sourceOffset + this.bdda * row;
            for (int x = 0; x < width; x++, sourceIndex += 2)
            {
                destination[destinationIndex] = source[sourceIndex];
                destination[destinationIndex + 1] = (byte) 128;
                destination[destinationIndex + 2] = (byte) 128;
                destinationIndex += 3;
            }
        }
    }
}
