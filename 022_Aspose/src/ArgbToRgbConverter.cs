/// <summary>
/// Copies rows of 4-byte source pixels into 3-byte target pixels, keeping the first three bytes of
/// each group and dropping the fourth. Source rows step by the inherited rowStride and target rows
/// by targetLineSizeInBytes, so either side may carry padding at the end of a row.
/// </summary>
internal sealed class ArgbToRgbConverter : PixelConverterBase
{
  public ArgbToRgbConverter()
  {
  }

  protected override void ConvertRow(
    byte[] bytes,
    int pixelDataOffset,
    int sourceX,
    int sourceWidth,
    int sourceHeight,
    byte[] targetByteData,
    int targetDataOffset,
    int targetLineSizeInBytes)
  {
    int num1 = pixelDataOffset;
    for (int index1 = 0; index1 < sourceHeight; ++index1)
    {
      int num2 = num1 + this.rowStride * index1;
      int num3 = index1 * targetLineSizeInBytes + targetDataOffset;
      for (int index2 = 0; index2 < sourceWidth; ++index2)
      {
        // Each source pixel spans 4 bytes, so pixel 2 of a row starts 8 bytes past the row start
        // while its target bytes start 6 bytes in.
        int index3 = index2 * 4 + num2;
        byte num4 = bytes[index3++];
        byte num5 = bytes[index3++];
        byte num6 = bytes[index3];
        targetByteData[num3++] = num4;
        targetByteData[num3++] = num5;
        targetByteData[num3++] = num6;
      }
    }
  }
}
