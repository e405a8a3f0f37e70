/*
 * Converts rows of 3-byte pixels stored blue, green, red into one 4-byte float luminance per
 * pixel, weighted 0.2126 red, 0.7152 green and 0.0722 blue.
 */
using System;

internal sealed class GrayscaleRowConverter2 : PixelConverterBase
{
  public GrayscaleRowConverter2()
  {
  }

  protected override void ConvertRow(
    byte[] source,
    int sourceOffset,
    int sourceCount,
    int width,
    int height,
    byte[] destination,
    int destinationOffset,
    int destinationStride)
  {
    for (int row = 0; row < height; ++row)
    {
      // Source rows step by the inherited rowStride; destination rows step by destinationStride,
      // which must hold width * 4 bytes.
      int sourceIndex = sourceOffset + this.rowStride * row;
      int destinationIndex = row * destinationStride + destinationOffset;
      for (int column = 0; column < width; ++column)
      {
        byte blue = source[sourceIndex++];
        byte green = source[sourceIndex++];
        byte red = source[sourceIndex++];
        float luminance = 0.2126f * red + 0.7152f * green + 0.0722f * blue;
        // Example: pure red 255 gives about 54.21; BitConverter writes it in the platform byte
        // order.
        byte[] bytes = BitConverter.GetBytes(luminance);
        Buffer.BlockCopy(bytes, 0, destination, destinationIndex, bytes.Length);
        destinationIndex += bytes.Length;
      }
    }
  }
}
