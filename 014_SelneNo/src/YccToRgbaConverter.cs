/*
 * Converts rows of four-byte pixels into four output bytes each. Three colour values are computed
 * from the first three source bytes with floating-point YCbCr formulas, then each is subtracted
 * from 255, clamped to 0..255 and truncated. The fourth byte is copied unchanged. Source rows step
 * by this.buig and destination rows by destinationStride.
 */
using System;

#nullable disable

internal sealed class YccToRgbaConverter : ColorRowConverterBase
{
  protected override void ConvertYccToRgbaRow(
    byte[] source,
    int sourceOffset,
    int sourceWidth,
    int width,
    int height,
    byte[] destination,
    int destinationOffset,
    int destinationStride)
  {
    for (int y = 0; y < height; ++y)
    {
      int num1 = sourceOffset + this.buig * y;
      int index = y * destinationStride + destinationOffset;
      for (int x = 0; x < width; ++x)
      {
        byte num2 = source[num1++];
        byte num3 = source[num1++];
        byte num4 = source[num1++];
        byte num5 = source[num1++];
        // Example: first byte 100 and third byte 128 give 255 - (100 + 179.456 - 179.456) = 155.
        double num6 = (double) byte.MaxValue - ((double) num2 + (double) num4 * 1.402 - 179.456);
        double num7 = (double) byte.MaxValue - ((double) num2 - 0.34414 * (double) num3 - 0.71414 * (double) num4 + 135.45984);
        double num8 = (double) byte.MaxValue - ((double) num2 + 1.7718 * (double) num3 - 226.816);
        destination[index++] = (byte) System.Math.Max(0.0, System.Math.Min((double) byte.MaxValue, num6));
        destination[index++] = (byte) System.Math.Max(0.0, System.Math.Min((double) byte.MaxValue, num7));
        destination[index++] = (byte) System.Math.Max(0.0, System.Math.Min((double) byte.MaxValue, num8));
        destination[index++] = num5;
      }
    }
  }
}
