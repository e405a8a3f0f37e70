/// <summary>
/// Precomputes, for each of the 256 possible byte values, the row of color bytes that byte expands
/// to: the byte is split into adqo indices of targetBitsPerPixel bits each, taken from the most
/// significant bits down, and each index is looked up in colorTable. Every looked-up entry
/// contributes four bytes, written as bits 16–23, 8–15, 0–7 and then 24–31 of the table value.
/// </summary>
internal sealed class ColorLookupTableBuilder : LookupBuilderBase
{
  public ColorLookupTableBuilder()
  {
  }

  protected override byte[][] BuildLookupTable(int[] colorTable)
  {
    byte[][] buffer = new byte[256][];
    int index1 = adqm * adqo;
    for (int index2 = 0; index2 < 256; ++index2)
    {
      buffer[index2] = new byte[index1];
      int index3 = 0;
      for (int index4 = 0; index4 < adqo; ++index4)
      {
        // This parses as ((index2 >> (8 - (index4 + 1) * targetBitsPerPixel)) & adqp), since minus
        // binds tighter than shift and & binds loosest; for example, with 2 bits per pixel, value
        // 180 (binary 10110100) is shifted by 6 for the first index and by 4 for the second before
        // the mask is applied.
        int index5 = index2 >> 8 - (index4 + 1) * targetBitsPerPixel & adqp;
        int num = colorTable[index5];
        byte index6 = (byte) (num >> 24);
        byte index7 = (byte) (num >> 16);
        byte index8 = (byte) (num >> 8);
        byte index9 = (byte) num;
        buffer[index2][index3++] = index7;
        buffer[index2][index3++] = index8;
        buffer[index2][index3++] = index9;
        buffer[index2][index3++] = index6;
      }
    }
    return buffer;
  }
}
