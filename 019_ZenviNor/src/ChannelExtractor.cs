/*
 * Copies the first byte of every three-byte source group into consecutive destination bytes from
 * index 0, without using offsets, width or stride.
 */
#nullable disable
internal sealed class ChannelExtractor : PixelFormatConverter
{
  protected override void ExtractFirstChannel(
    byte[] source,
    int sourceOffset,
    int sourceLength,
    int width,
    int rows,
    byte[] destination,
    int destinationOffset,
    int destinationStride)
  {
    int o = 0;
    for (int index = 0; index < source.Length; index += 3)
      destination[o++] = source[index];
  }
}
