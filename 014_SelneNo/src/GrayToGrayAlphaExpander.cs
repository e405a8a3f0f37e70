/// <summary>
/// Expands gray samples to gray samples with an opaque alpha channel.
/// </summary>
internal sealed class GrayToGrayAlphaExpander : PixelRowConverter3
{
  /// <summary>
  /// Ignores offsets, stride, width and height and walks the whole source array, so destination
  /// must hold twice source.Length bytes.
  /// </summary>
  protected override void ProcessRows(byte[] source, int sourceOffset, int sourceStride, int width, int height, byte[] destination, int destinationOffset, int destinationStride)
  {
    int destinationIndex = 0;

    for (int sourceIndex = 0; sourceIndex < source.Length; sourceIndex++)
    {
      destination[destinationIndex] = source[sourceIndex];
      destination[destinationIndex + 1] = 255;
      // Example: source {10, 20} becomes {10, 255, 20, 255}.
      destinationIndex += 2;
    }
  }
}
