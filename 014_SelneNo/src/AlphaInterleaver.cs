/// <summary>
/// Copies every second source byte to consecutive destination bytes.
/// </summary>
internal sealed class AlphaInterleaver : PixelRowConverter3
{
  /// <summary>
  /// Ignores offsets and row sizes and takes the bytes at even indices 0, 2, 4 and so on, so
  /// destination needs at least half of source.Length, rounded up.
  /// </summary>
  protected override void ProcessRows(byte[] source, int sourceOffset, int sourceStride, int width, int height, byte[] destination, int destinationOffset, int destinationStride)
  {
    int destinationIndex = 0;
    int sourceIndex = 0;

    while (sourceIndex < source.Length)
    {
      destination[destinationIndex++] = source[sourceIndex];
      // Example: {10, 255, 20, 255} becomes {10, 20}.
      sourceIndex += 2;
    }
  }
}
