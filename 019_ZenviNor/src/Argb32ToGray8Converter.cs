/// <summary>
/// Converts rows of 4-byte pixels into one grey byte per pixel. Source rows start bdda bytes apart
/// from sourceOffset, and destination rows start destinationStride bytes apart from
/// destinationOffset.
/// </summary>
internal sealed class Argb32ToGray8Converter : FloatConverterBase
{
    public Argb32ToGray8Converter()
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
            int sourceIndex = rowStart;
            for (int column = 0; column < width; ++column)
            {
                byte first = source[sourceIndex++];
                byte second = source[sourceIndex++];
                byte third = source[sourceIndex++];
                ++sourceIndex;
                // The third, second and first bytes get weights 0.2126, 0.7152 and 0.0722, and the
                // cast truncates. Bytes (first 0, second 0, third 255) give 54.213, which is
                // stored as 54.
                destination[destinationIndex++] = (byte) (0.2126 * (double) third + 0.7152 * (double) second + 0.0722 * (double) first);
            }
        }
    }
}
