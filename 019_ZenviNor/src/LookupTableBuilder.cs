/*
 * For every byte value, precomputes the colour bytes of the PixelsPerByte palette pixels packed
 * into that byte.
 */
#nullable disable
internal sealed class LookupTableBuilder : PaletteUnpacker
{
  protected override byte[][] BuildLookup(int[] palette)
  {
    byte[][] numArray = new byte[256][];
    int num1 = this.RowBytes * this.PixelsPerByte;
    for (int index1 = 0; index1 < 256; ++index1)
    {
      numArray[index1] = new byte[num1];
      int index2 = 0;
      for (int index3 = 0; index3 < this.PixelsPerByte; ++index3)
      {
        // Pixels are read from the high bits down; with atab 2, byte 228 yields indexes 3, 2, 1
        // and 0.
        int index4 = index1 >> 8 - (index3 + 1) * this.atab & this.PixelMask;
        int num2 = palette[index4];
        byte num3 = (byte) ((uint) num2 >> 16);
        byte num4 = (byte) (num2 >> 8);
        byte num5 = (byte) num2;
        // Colour bytes are written low byte first, which reverses the packed order.
        numArray[index1][index2++] = num5;
        numArray[index1][index2++] = num4;
        numArray[index1][index2++] = num3;
      }
    }
    return numArray;
  }
}
