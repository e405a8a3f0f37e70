/*
 * For each of the 256 possible source bytes, this precomputes the two-byte RGB555 values of the
 * palette colors packed in it, with the low byte first.
 */
#nullable disable

internal sealed class Rgb555ColorTableBuilder : IndexedBitmapDecoder
{
  protected override byte[][] BuildPalette(int[] paletteEntries)
  {
    byte[][] numArray = new byte[256 /*0x0100*/][];
    int length = this.BytesPerRow * this.euil;
    for (int index1 = 0; index1 < 256 /*0x0100*/; ++index1)
    {
      numArray[index1] = new byte[length];
      int index2 = 0;
      for (int index3 = 0; index3 < this.euil; ++index3)
      {
        // Pixel k of a byte sits in the bits ending at position 8 - (k + 1) * DestBitsPerPixel,
        // counting from the top.
        int index4 = index1 >> 8 - (index3 + 1) * this.DestBitsPerPixel & this.PixelMask;
        int paletteEntry = paletteEntries[index4];
        int num1 = paletteEntry >> 16 /*0x10*/ & (int) byte.MaxValue;
        int num2 = paletteEntry >> 8 & (int) byte.MaxValue;
        int num3 = paletteEntry & (int) byte.MaxValue;
        // Dividing by 255/31 and adding 0.5 scales 0–255 to 0–31; for example, 128 becomes 16 and
        // 255 becomes 31. Blue goes in bits 0–4, green in bits 5–9 and red in bits 10–14.
        int num4 = 31 /*0x1F*/ & (int) ((double) num3 / 8.225806451612904 + 0.5) | (31 /*0x1F*/ & (int) ((double) num2 / 8.225806451612904 + 0.5)) << 5 | (31 /*0x1F*/ & (int) ((double) num1 / 8.225806451612904 + 0.5)) << 10;
        numArray[index1][index2++] = (byte) num4;
        numArray[index1][index2++] = (byte) ((num4 & 65280) >> 8);
      }
    }
    return numArray;
  }
}
