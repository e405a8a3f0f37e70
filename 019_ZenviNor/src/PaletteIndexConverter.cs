/*
 * Builds a 256-entry table in OnConfigured that maps every possible source byte of packed pixel
 * indices to a packed destination byte. ConvertPixels then translates rows one byte at a time
 * through that table, so OnConfigured must run first. In the HalfTone case each index is remapped
 * through a validated byte table. Otherwise each index is expanded to an ARGB color and replaced
 * by the nearest index in the second palette.
 */
using System;

#nullable disable

internal sealed partial class PaletteIndexConverter : PixelRowWriter
{
  protected override void OnConfigured()
  {
    if (this.atae == null)
      throw new ArgumentNullException(ResourceStrings2.GetString(-923323898));
    if (this.ataf == null)
      throw new ArgumentNullException(ResourceStrings2.GetString(-923323886));
    this.fmwf = new byte[256 /*0x0100*/];
    // With atab bits per pixel there are 2^atab indices. For atab = 2 that gives 4 colors, mask
    // num1 = 3, and num2 = 8 / 2 = 4 pixels per byte.
    int colorCount = (int) Math.Pow(2.0, (double) this.atab);
    int num1 = colorCount - 1;
    int num2 = 8 / this.atab;
    int num3 = num1;
    if (this.atag == ColorConverter3.HalfTone)
    {
      byte[] numArray = this.ReadValidatedBytes(this.atah, this.ataa, this.ataa, colorCount, colorCount);
      for (int index1 = 0; index1 < 256 /*0x0100*/; ++index1)
      {
        int num4 = 8 - this.atab;
        byte num5 = 0;
        for (int index2 = 0; index2 < num2; ++index2)
        {
          // Pixels are read from the most significant bits down, because the shift starts at 8 -
          // atab and drops by atab. For atab = 2 and source byte 0b11010010, the indices come out
          // as 3, 1, 0, 2.
          int index3 = index1 >> num4 & num1;
          int num6 = (int) numArray[index3];
          int num7 = num6 << num4;
          num5 |= (byte) num7;
          num4 -= this.atab;
        }
        this.fmwf[index1] = num5;
      }
    }
    else
    {
      int[] entries = PixelRowWriter.ExpandPalette(this.atae, this.atab).Argb32Entries;
      ColorPaletteAdapter adapter = new ColorPaletteAdapter(this.ataf);
      for (int index4 = 0; index4 < 256 /*0x0100*/; ++index4)
      {
        int num8 = 8 - this.atab;
        byte num9 = 0;
        for (int index5 = 0; index5 < num2; ++index5)
        {
          int index6 = index4 >> num8 & num1;
          int argb = entries[index6];
          int nearestColorIndex = adapter.GetNearestColorIndex(argb);
          // A nearest index above the largest value that fits in atab bits would spill into the
          // neighbouring pixel's bits, so it is replaced by the fallback index atai.
          if (nearestColorIndex > num3)
            nearestColorIndex = this.atai;
          int num10 = nearestColorIndex << num8;
          num9 |= (byte) num10;
          num8 -= this.atab;
        }
        this.fmwf[index4] = num9;
      }
    }
  }

  protected override void ConvertPixels(
    byte[] sourceBytes,
    int sourceOffset,
    int startX,
    int width,
    int rowCount,
    byte[] destinationBuffer,
    int startRow,
    int stride)
  {
    // num1 is the last byte touched and num2 is the byte count per row. For startX = 0, width = 5
    // and atab = 2: num1 = (0 + 10 - 1) / 8 = 1, and num2 = 2.
    int num1 = (startX + width * this.atab - 1) / 8;
    int num2 = num1 - startX / 8 + 1;
    for (int index1 = 0; index1 < rowCount; ++index1)
    {
      int num3 = sourceOffset + this.TargetStride * index1;
      int num4 = index1 * stride + startRow;
      for (int index2 = 0; index2 < num2; ++index2)
      {
        // A table entry replaces a whole byte, so all the pixels packed into it are converted
        // together with no bit shifting.
        byte num5 = this.fmwf[(int) sourceBytes[num3 + index2]];
        destinationBuffer[num4 + index2] = num5;
      }
    }
  }
}
