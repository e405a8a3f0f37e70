/// <summary>
/// Converts 32-bit rows with alpha to gray values keeping the alpha channel.
/// </summary>
internal sealed class RgbaToGrayAlphaConverter : PixelRowConverter3
{
  /// <summary>
  /// Each 4-byte pixel, read in B, G, R, A order, becomes one gray byte followed by its alpha byte.
  /// </summary>
  protected override void ProcessRows(byte[] source, int sourceOffset, int sourceStride, int width, int height, byte[] destination, int destinationOffset, int destinationStride)
  {
    for (int row = 0; row < height; row++)
    {
      // Source rows start TargetStride bytes apart.
      int sourceIndex = sourceOffset + TargetStride * row;
      int destinationIndex = row * destinationStride + destinationOffset;

      for (int x = 0; x < width; x++)
      {
        byte blue = source[sourceIndex++];
        byte green = source[sourceIndex++];
        byte red = source[sourceIndex++];
        byte alpha = source[sourceIndex++];

        // Example: B 0, G 255, R 0, A 128 gives 0.7152 × 255 = 182.376, stored as 182, followed by
        // 128.
        destination[destinationIndex++] = (byte)(0.2126 * red + 0.7152 * green + 0.0722 * blue);
        destination[destinationIndex++] = alpha;
      }
    }
  }
}
