/// <summary>
/// Expands each source byte into a two-byte pair: the byte itself, then 255.
/// </summary>
internal sealed class ByteExpander : ByteTransformBase
{
  public ByteExpander()
  {
  }

  protected override void ExpandBytes(
    byte[] source,
    int sourceOffset,
    int sourceCount,
    int width,
    int height,
    byte[] destination,
    int destinationOffset,
    int destinationCount)
  {
    int num1 = 0;
    int index = 0;
    // Reads all of source and writes destination from index 0, so {7, 9} becomes {7, 255, 9, 255}.
    while (index < source.Length)
    {
      destination[num1] = source[index];
      destination[num1 + 1] = (byte) byte.MaxValue;
      num1 += 2;
      ++index;
    }
  }
}
