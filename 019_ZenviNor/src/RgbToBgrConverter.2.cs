/// <summary>
/// Reverses the byte order of each 3-byte pixel, row by row. Source rows are bdda bytes apart,
/// destination rows destinationStride bytes apart, and pixels within a row are read back to back.
/// </summary>
internal sealed class RgbToBgrConverter : FloatConverterBase
{
    public RgbToBgrConverter()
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
        for (int row = 0; row < height; ++row)
        {
            int rowStart = sourceOffset + this.bdda * row;
            int destinationIndex = row * destinationStride + destinationOffset;
            // sourceIndex runs straight on through the row, so no bytes between pixels are
            // skipped.
            int sourceIndex = rowStart;
            for (int column = 0; column < width; ++column)
            {
                byte first = source[sourceIndex++];
                byte second = source[sourceIndex++];
                byte third = source[sourceIndex++];
                destination[destinationIndex++] = third;
                destination[destinationIndex++] = second;
                destination[destinationIndex++] = first;
            }
        }
    }
}
