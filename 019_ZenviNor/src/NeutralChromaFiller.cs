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
    // Takes every second source byte as luma and writes 128 in both chroma channels, the neutral
    // midpoint, so the colour stays gray; width samples of each of the rows are used.
    for (int row = 0; row < rows; row++)
    {
      int index1 = row * destinationStride + destinationOffset;
      int index2 = sourceOffset + TargetStride * row;
      for (int x = 0; x < width; x++, index2 += 2)
      {
        destination[index1] = source[index2];
        destination[index1 + 1] = (byte) 128;
        destination[index1 + 2] = (byte) 128;
        index1 += 3;
      }
    }
  }
}
