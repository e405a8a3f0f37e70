#nullable disable
internal sealed class NeutralChromaFiller : PixelRowWriter
{
  protected override void FillNeutralChroma(
    byte[] source,
    int sourceOffset,
    int sourceLength,
    int width,
    int rows,
    byte[] destination,
    int destinationOffset,
    int destinationStride)
  {
    int index1 = 0;
    // Takes every second source byte as luma and writes 128 in both chroma channels, the neutral
    // midpoint, so the colour stays gray; the whole source array is used, not the offset or size
    // arguments.
    for (int index2 = 0; index2 < source.Length; index2 += 2)
    {
      destination[index1] = source[index2];
      destination[index1 + 1] = (byte) 128;
      destination[index1 + 2] = (byte) 128;
      index1 += 3;
    }
  }
}
