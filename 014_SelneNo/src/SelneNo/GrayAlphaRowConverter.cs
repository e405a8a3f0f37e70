/*
 * Reduces four-byte pixels to gray-plus-alpha pairs row by row; the first three bytes are read as
 * blue, green, red and the fourth is skipped.
 */
namespace SelneNo
{
    internal sealed class GrayAlphaRowConverter : PixelRowConverterBase
    {
        protected override void ConvertRows(
          byte[] source,
          int sourceOffset,
          int bitOffset,
          int width,
          int rowCount,
          byte[] destination,
          int destinationOffset,
          int destinationStride)
        {
            for (int row = 0; row < rowCount; ++row)
            {
                int sourceIndex = sourceOffset + this.ackr * row;
                int destinationIndex = row * destinationStride + destinationOffset;
                for (int x = 0; x < width; ++x)
                {
                    byte blue = source[sourceIndex++];
                    byte green = source[sourceIndex++];
                    byte red = source[sourceIndex++];
                    ++sourceIndex;
                    // The weights add to 1, so the result stays within 0..255; the cast truncates,
                    // so blue 0, green 100, red 200 gives 114.04, written as 114, followed by 255.
                    destination[destinationIndex++] = (byte) (0.2126 * red + 0.7152 * green + 0.0722 * blue);
                    destination[destinationIndex++] = byte.MaxValue;
                }
            }
        }
    }
}
