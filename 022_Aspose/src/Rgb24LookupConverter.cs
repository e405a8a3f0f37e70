/// <summary>
/// Converts rows of four-byte source pixels to three-byte output pixels through colorTable. For
/// each pixel, the first three source bytes index separate 256-entry segments of the table. The
/// three looked-up values are summed and shifted right by 16 to give each output byte, and the
/// fourth source byte is skipped. Source rows start rowStride bytes apart, beginning at
/// sourceOffsetY.
/// </summary>
internal sealed class Rgb24LookupConverter : YCbCrLookupBase
{
  public Rgb24LookupConverter()
  {
  }

  protected override void ConvertRow(byte[] source, int sourceOffsetY, int sourceOffsetX, int sourceWidth, int sourceHeight, byte[] destination, int destinationOffsetY, int destinationOffsetX)
  {
    for (int row = 0; row < sourceHeight; ++row)
    {
      int sourceIndex = sourceOffsetY + rowStride * row;
      int destinationIndex = row * destinationOffsetX + destinationOffsetY;
      for (int column = 0; column < sourceWidth; ++column)
      {
        byte first = source[sourceIndex++];
        byte second = source[sourceIndex++];
        byte third = source[sourceIndex++];
        ++sourceIndex;
        destination[destinationIndex++] = (byte) (colorTable[(int) first] + colorTable[(int) second + 256] + colorTable[(int) third + 512] >> 16);
        destination[destinationIndex++] = (byte) (colorTable[(int) first + 768] + colorTable[(int) second + 1024] + colorTable[(int) third + 1280] >> 16);
        destination[destinationIndex++] = (byte) (colorTable[(int) first + 1280] + colorTable[(int) second + 1536] + colorTable[(int) third + 1792] >> 16);
      }
    }
  }
}
