/// <summary>
/// Expands gray samples to gray samples with an opaque alpha channel.
/// </summary>
internal sealed class GrayToGrayAlphaExpander : PixelRowConverter3
{
  /// <summary>
  /// Source rows start TargetStride bytes apart from the source offset, destination rows
  /// destinationStride bytes apart from the destination offset; each row has width pixels.
  /// </summary>
  protected override void ProcessRows(byte[] source, int sourceOffset, int sourceStride, int width, int height, byte[] destination, int destinationOffset, int destinationStride)
  {
    for (int y = 0; y < height; y++)
    {
      int sourceIndex = sourceOffset + TargetStride * y;
      int destinationIndex = y * destinationStride + destinationOffset;
      for (int x = 0; x < width; x++, sourceIndex++)
      {
        destination[destinationIndex] = source[sourceIndex];
        destination[destinationIndex + 1] = 255;
        // Example: source {10, 20} becomes {10, 255, 20, 255}.
        destinationIndex += 2;
      }
    }
  }
}
