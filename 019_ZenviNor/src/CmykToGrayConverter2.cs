/*
 * Converts rows of four-byte CMYK pixels into two-byte gray-plus-alpha pixels, with alpha always
 * 255. Source rows start DestStride bytes apart and destination rows destinationStride bytes
 * apart.
 */
using System;

#nullable disable
internal sealed class CmykToGrayConverter2 : PixelFormatConverter
{
  protected override void ConvertCmykToGray(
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
      int num1 = sourceOffset + this.DestStride * index;
      int o = index * destinationStride + destinationOffset;
      int num2 = num1;
      for (int index1 = 0; index1 < width; ++index1)
      {
        double num3 = 1.0 - (double) source[num2++] / (double) byte.MaxValue;
        double num4 = 1.0 - (double) source[num2++] / (double) byte.MaxValue;
        double num5 = 1.0 - (double) source[num2++] / (double) byte.MaxValue;
        double num6 = 1.0 - (double) source[num2++] / (double) byte.MaxValue;
        // Each channel works out to byte times K divided by 255, with 255 meaning no ink. For
        // example, C 128 with K 255 gives 128, and any channel with K 0 gives 0.
        double num7 = Math.Max(0.0, Math.Min((double) byte.MaxValue, (double) byte.MaxValue * (1.0 - num3) * (1.0 - num6)));
        double num8 = Math.Max(0.0, Math.Min((double) byte.MaxValue, (double) byte.MaxValue * (1.0 - num4) * (1.0 - num6)));
        double num9 = Math.Max(0.0, Math.Min((double) byte.MaxValue, (double) byte.MaxValue * (1.0 - num5) * (1.0 - num6)));
        // Uses the Rec. 709 luma weights, and the cast truncates rather than rounds.
        destination[o++] = (byte) (0.2126 * num7 + 0.7152 * num8 + 0.0722 * num9);
        destination[o++] = byte.MaxValue;
      }
    }
  }
}
