/*
 * Converts YCbCr samples into 4-byte RGBA pixels, either from interleaved three-byte rows or from
 * three component planes covering a rectangle. Both paths add table-derived chroma terms to the
 * first component and look up each sum, offset by SampleRangeLimitOffset, in
 * SampleRangeTables.Table. Both write 255 as alpha. Channel positions come from the four virtual
 * offset methods, which default to red 0 through alpha 3.
 */
using SelneNo;

#nullable disable

internal class YCbCrToRgbaConverter : YCbCrConverterBase
{
  /// <summary>
  /// Overriding these moves channels within each output pixel; the row path reads them once per
  /// call, and the rectangle path reads them for every pixel.
  /// </summary>
  protected virtual int GetAlphaOffset() => 3;

  protected virtual int GetBlueOffset() => 2;

  protected virtual int GetGreenOffset() => 1;

  protected virtual int GetRedOffset() => 0;

  protected override void ConvertYcbcrRow(
    byte[] source,
    int sourceOffset,
    int sourceWidth,
    int width,
    int height,
    byte[] destination,
    int destinationOffset,
    int destinationStride)
  {
    int num1 = this.GetAlphaOffset();
    int num2 = this.GetBlueOffset();
    int num3 = this.GetGreenOffset();
    int num4 = this.GetRedOffset();
    int sampleRangeLimitOffset = SampleRangeTables.SampleRangeLimitOffset;
    byte[] table = SampleRangeTables.Table;
    for (int index1 = 0; index1 < height; ++index1)
    {
      // Source rows step by this.buig, not sourceWidth, while destination rows step by
      // destinationStride.
      int index2 = sourceOffset + this.buig * index1;
      int num5 = destinationOffset + destinationStride * index1;
      for (int index3 = 0; index3 < width; ++index3)
      {
        byte index4 = source[index2++];
        byte num6 = source[index2++];
        byte num7 = source[index2++];
        // The third source byte feeds blue through cfwd and the second feeds red through cfwa.
        // Green sums cfwb and cfwc, then drops 16 fraction bits.
        destination[num5 + num2] = table[sampleRangeLimitOffset + (int) index4 + YCbCrConverterBase.cfwd[(int) num7]];
        destination[num5 + num3] = table[sampleRangeLimitOffset + (int) index4 + (YCbCrConverterBase.cfwb[(int) num6] + YCbCrConverterBase.cfwc[(int) num7] >> 16 /*0x10*/)];
        destination[num5 + num4] = table[sampleRangeLimitOffset + (int) index4 + YCbCrConverterBase.cfwa[(int) num6]];
        destination[num5 + num1] = byte.MaxValue;
        num5 += 4;
      }
    }
  }

  protected override void ConvertYcbcrRectangle(
    Rectangle sourceRectangle,
    byte[][] components,
    int componentsOffset,
    int widthProgress,
    int heightProgress,
    int rowCount,
    byte[] destination,
    int destinationOffset,
    int destinationWidth,
    int componentsWidth)
  {
    int destinationIndex = 0;
    // Reads three planes, each componentsWidth wide. After each rectangle row, num skips to the
    // left edge of the next row: with componentsWidth 10, Left 2 and Width 5, columns 2–6 are read
    // and a skip of 5 lands on column 2 again.
    int num = componentsWidth - sourceRectangle.Width;
    int index1 = componentsOffset + sourceRectangle.Left + sourceRectangle.Top * componentsWidth;
    int sampleRangeLimitOffset = SampleRangeTables.SampleRangeLimitOffset;
    byte[] table = SampleRangeTables.Table;
    byte[] numArray1 = components[0];
    byte[] numArray2 = components[1];
    byte[] numArray3 = components[2];
    for (int index2 = 0; index2 < rowCount; ++index2)
    {
      int index3 = sourceRectangle.Left;
      while (index3 < sourceRectangle.Right)
      {
        byte index4 = numArray1[index1];
        byte num2 = numArray2[index1];
        byte num3 = numArray3[index1];
        int index5 = sampleRangeLimitOffset + (int) index4;
        byte num4 = table[index5 + YCbCrConverterBase.cfwd[(int) num3]];
        byte num5 = table[index5 + (YCbCrConverterBase.cfwb[(int) num2] + YCbCrConverterBase.cfwc[(int) num3] >> 16 /*0x10*/)];
        byte num6 = table[index5 + YCbCrConverterBase.cfwa[(int) num2]];
        destination[destinationIndex + this.GetRedOffset()] = num6;
        destination[destinationIndex + this.GetGreenOffset()] = num5;
        destination[destinationIndex + this.GetBlueOffset()] = num4;
        destination[destinationIndex + this.GetAlphaOffset()] = byte.MaxValue;
        destinationIndex += 4;
        ++index1;
        ++index3;
      }
      index1 += num;
    }
  }
}
