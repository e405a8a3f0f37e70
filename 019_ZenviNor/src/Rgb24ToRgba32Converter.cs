/*
 * Expands each row of 3-byte pixels into 4-byte pixels, copying the three bytes in order and
 * appending an opaque 255. Source rows are TargetStride apart, and destination rows are stride
 * apart starting at startRow.
 */
#nullable disable

internal sealed class Rgb24ToRgba32Converter : PixelRowWriter
{
  protected override void ConvertPixels(
    byte[] sourceBuffer,
    int sourceOffset,
    int startX,
    int width,
    int rowCount,
    byte[] destinationBuffer,
    int startRow,
    int stride)
  {
    int index1;
    for (int index2 = 0; index2 < rowCount; ++index2)
    {
      int num1 = sourceOffset + this.TargetStride * index2;
      index1 = index2 * stride + startRow;
      for (int index3 = 0; index3 < width; ++index3)
      {
        // Each source pixel is 3 bytes wide, and the destination index advances 4 per pixel.
        int index4 = index3 * 3 + num1;
        byte num2 = sourceBuffer[index4];
        byte num3 = sourceBuffer[index4 + 1];
        byte num4 = sourceBuffer[index4 + 2];
        destinationBuffer[index1++] = num2;
        destinationBuffer[index1++] = num3;
        destinationBuffer[index1++] = num4;
        destinationBuffer[index1++] = byte.MaxValue;
      }
    }
  }
}
