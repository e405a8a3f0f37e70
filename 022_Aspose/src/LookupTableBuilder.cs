/// <summary>
/// Builds, for every possible byte, the gray RGB triples of the palette entries packed in that
/// byte.
/// </summary>
internal sealed class LookupTableBuilder : LookupBuilderBase
{
  public LookupTableBuilder()
  {
  }

  /// <summary>
  /// Initializes the lookup tables for the specified elements. Creates the lookup table for a colour that resides in 3-bytes.
  /// </summary>
  /// <param name="a">The palette.</param>
  protected override byte[][] BuildLookupTables(int[] a)
  {
    byte[][] numArray = new byte[256 /*0x0100*/][];
    // Each table row holds three bytes per packed entry.
    int num1 = this.adqm * this.adqo;
    for (int index1 = 0; index1 < 256 /*0x0100*/; ++index1)
    {
      numArray[index1] = new byte[num1];
      int index2 = 0;
      for (int index3 = 0; index3 < this.adqo; ++index3)
      {
        // Takes the index3-th group of acwc bits from the top of the byte, masked by adqp.
        int num2 = index1 >> 8 - (index3 + 1) * this.acwc & this.adqp;
        int num3 = a[num2];
        byte num4 = (byte) (num3 >> 16 /*0x10*/);
        byte num5 = (byte) (num3 >> 8);
        byte num6 = (byte) num3;
        // Luma is truncated, not rounded, and the same gray fills all three channels.
        byte num7 = (byte) (0.2126 * (double) num4 + 0.7152 * (double) num5 + 0.0722 * (double) num6);
        numArray[index1][index2++] = num7;
        numArray[index1][index2++] = num7;
        numArray[index1][index2++] = num7;
      }
    }
    return numArray;
  }
}
