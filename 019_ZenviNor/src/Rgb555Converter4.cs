/*
 * Converts 16-bit 5-5-5 pixels into RGBA, scaling each 5-bit field by 255/31 with rounding and
 * setting alpha to 255.
 */
#nullable disable
internal sealed class Rgb555Converter4 : PixelRowWriter
{
  protected override void Convert16BitToRgba(
    byte[] source,
    int sourceOffset,
    int sourceLength,
    int width,
    int rows,
    byte[] destination,
    int destinationOffset,
    int destinationStride)
  {
    for (int index1 = 0; index1 < rows; ++index1)
    {
      int num1 = sourceOffset + this.TargetStride * index1;
      int index2 = index1 * destinationStride + destinationOffset;
      int index3 = 0;
      for (int index4 = 0; index4 < width; ++index4)
      {
        // The low byte comes first, and the masks drop the top bit.
        int num2 = (int) source[num1 + index3] | (int) source[num1 + index3 + 1] << 8;
        // Bits 10-14, 5-9 and 0-4 hold the three fields; a field of 31 maps to 255 and 16 maps to
        // 132.
        byte num3 = (byte) ((double) ((num2 & 31744) >> 10) * 8.225806451612904 + 0.5);
        byte num4 = (byte) ((double) ((num2 & 992) >> 5) * 8.225806451612904 + 0.5);
        byte num5 = (byte) ((double) (num2 & 31) * 8.225806451612904 + 0.5);
        destination[index2++] = num3;
        destination[index2++] = num4;
        destination[index2++] = num5;
        destination[index2++] = byte.MaxValue;
        index3 += 2;
      }
    }
  }
}
