/// <summary>OTF converter helper class.</summary>
internal sealed class EncodingTable
{
    /// <summary>First preset table.</summary>
    public static readonly EncodingTable FirstPreset;
    /// <summary>Second preset table.</summary>
    public static readonly EncodingTable SecondPreset;
    /// <summary>Third preset table.</summary>
    public static readonly EncodingTable ThirdPreset;
    /// <summary>
    /// These fields are public and writable, and the presets are shared statics, so a change to a
    /// preset is seen by every user of it.
    /// </summary>
    public int bitLength;
    public int flagCount;
    public int[] widthTable;
    public int offsetValue;
    /// <summary>Diferences vector.</summary>
    public short[] codeTable;
    /// <summary>
    /// Both tables are returned by reference from the getters, so writing into the returned array
    /// changes it for all callers.
    /// </summary>
    private static readonly short[] firstTable;
    private static readonly short[] secondTable;

    
    /// <summary>Gets the first shared code table.</summary>
    /// <returns>The first shared code table.</returns>
    public static short[] GetFirstTable() => EncodingTable.firstTable;

    
    /// <summary>Gets the second shared code table.</summary>
    /// <returns>The second shared code table.</returns>
    public static short[] GetSecondTable() => EncodingTable.secondTable;

    /// <summary>Initializes a new instance of the <see cref="T:EncodingTable" /> class.</summary><param name="diff">Differences vector.</param><param name="charSet">Width table.</param><param name="flagCount">Flag count.</param><param name="bitLength">Bit length.</param><param name="offsetValue">Offset value.</param>
    private EncodingTable(
      short[] diff,
      int[] charSet,
      int flagCount,
      int bitLength,
      int offsetValue)
    {
        // The arrays are stored without copying, so later changes to the caller's arrays show
        // through this instance.
        this.codeTable = diff;
        this.widthTable = charSet;
        this.flagCount = flagCount;
        this.bitLength = bitLength;
        this.offsetValue = offsetValue;
    }
}
