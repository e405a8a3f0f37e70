/*
 * Turns rows of 3-byte pixels into 4-byte float gray values, applying the Rec. 709 luma weights to
 * the first, second and third byte.
 */
using System;

internal sealed class RgbToGrayFloatConverter : PixelConverterBase
{
  public RgbToGrayFloatConverter()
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
    for (int index1 = 0; index1 < sourceHeight; ++index1)
    {
      // Each pixel moves the target forward 4 bytes and the source forward 3.
      int index3 = index1 * targetLineSizeInBytes + targetDataOffset;
      int index4 = pixelDataOffset + this.rowStride * index1;
      for (int index2 = 0; index2 < sourceWidth; ++index2)
      {
        byte num1 = bytes[index4++];
        byte num2 = bytes[index4++];
        byte num3 = bytes[index4++];
        // The weights sum to 1.0, so bytes 255, 255, 255 give 255.0f; the float's bytes follow the
        // machine's byte order.
        byte[] gray = BitConverter.GetBytes(0.2126f * num1 + 0.7152f * num2 + 0.0722f * num3);
        Buffer.BlockCopy(gray, 0, targetByteData, index3, gray.Length);
        index3 += gray.Length;
      }
    }
  }
}
