/// <summary>
/// Builds a lookup table that maps every packed index byte to its RGBA colors.
/// </summary>
internal sealed class ColorLookupBuilder : IndexedBitmapDecoder
{
  /// <summary>
  /// Each of the 256 byte values maps to SamplesPerByte palette colours, 4 bytes each, so
  /// entryLength must be at least 4 times SamplesPerByte.
  /// </summary>
  protected override byte[][] BuildColorTable(int[] palette)
  {
    byte[][] table = new byte[256][];
    int entryLength = BytesPerLine * SamplesPerByte;

    for (int value = 0; value < 256; value++)
    {
      table[value] = new byte[entryLength];
      int index = 0;

      for (int sample = 0; sample < SamplesPerByte; sample++)
      {
        // Sample 0 reads the highest bits. If TargetBitsPerPixel is 4 and SampleMask is 15, value
        // 0xAB gives index 0xA and then 0xB.
        int paletteIndex = (value >> (8 - (sample + 1) * TargetBitsPerPixel)) & SampleMask;
        int color = palette[paletteIndex];

        // Palette entries are packed with alpha in the top byte and are written out as R, G, B, A.
        byte alpha = (byte)(color >> 24);
        byte red = (byte)(color >> 16);
        byte green = (byte)(color >> 8);
        byte blue = (byte)color;

        table[value][index++] = red;
        table[value][index++] = green;
        table[value][index++] = blue;
        table[value][index++] = alpha;
      }
    }

    return table;
  }
}
