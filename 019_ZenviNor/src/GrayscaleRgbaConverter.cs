/*
 * Expands each gray byte into an RGBA pixel: the gray value goes into the first three bytes and
 * 255 into the last, so 0x40 becomes 40 40 40 FF. Source rows start TargetStride bytes apart from
 * sourceOffset, and destination rows destinationStride apart from destinationOffset.
 */
#nullable disable
internal sealed class GrayscaleRgbaConverter : PixelRowWriter
{
  protected override void ConvertGrayToRgba(
    byte[] source,
    int sourceOffset,
    int sourceLength,
    int width,
    int rows,
    byte[] destination,
    int destinationOffset,
    int destinationStride)
  {
    for (int index = 0; index < rows; ++index)
    {
      int num1 = sourceOffset + this.TargetStride * index;
      int index2 = index * destinationStride + destinationOffset;
      for (int index3 = 0; index3 < width; ++index3)
      {
        int index4 = index3 + num1;
        byte num2 = source[index4];
        destination[index2++] = num2;
        destination[index2++] = num2;
        destination[index2++] = num2;
        destination[index2++] = byte.MaxValue;
      }
    }
  }
}
