/// <summary>
/// Converts 32-bit BGRA rows to gray values with an opaque alpha channel.
/// </summary>
internal sealed class BgraToGrayAlphaConverter : PixelRowConverter3
{
  /// <summary>
  /// Each source pixel is 4 bytes in B, G, R order plus one unused byte, and it becomes 2
  /// destination bytes.
  /// </summary>
  protected override void ProcessRows(byte[] source, int sourceOffset, int sourceStride, int width, int height, byte[] destination, int destinationOffset, int destinationStride)
  {
    for (int row = 0; row < height; row++)
    {
      // Source rows start TargetStride bytes apart, while destination rows use destinationStride.
      int sourceIndex = sourceOffset + TargetStride * row;
      int destinationIndex = row * destinationStride + destinationOffset;

      for (int x = 0; x < width; x++)
      {
        byte blue = source[sourceIndex++];
        byte green = source[sourceIndex++];
        byte red = source[sourceIndex++];
        sourceIndex++;

        // Rec. 709 luma weights; the cast truncates, so pure red 255 gives 54.213 and is stored as
        // 54.
        destination[destinationIndex++] = (byte)(0.2126 * red + 0.7152 * green + 0.0722 * blue);
        destination[destinationIndex++] = 255;
      }
    }
  }
}
