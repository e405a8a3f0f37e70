internal sealed class ChannelTriplet
{
    #region Static Fields

    /// <summary>
    /// Seven rows of three values: count, size, shift. GetTriplet reaches row 3 with index 0.
    /// </summary>
    private static readonly int[] psiTable = {
        7, 3, 0,
        6, 3, 0,
        3, 3, 0, 1, 1, 0, 3, 2, 0, 6, 2, 0, 7, 2, 0
    };

    #endregion

    #region Instance Fields

    private int componentCount;

    private int componentSize;

    private int shift;

    #endregion

    #region Public Methods and Operators

    /// <summary>
    /// Three components of one byte each, no shift.
    /// </summary>
    public static ChannelTriplet CreateModeThree()
    {
        var lutAndPsiTableInfo = new ChannelTriplet();

        lutAndPsiTableInfo.SetFirst(3);

        lutAndPsiTableInfo.SetSecond(1);

        lutAndPsiTableInfo.SetThird(0);

        return lutAndPsiTableInfo;
    }

    /// <summary>
    /// Four components of one byte each, no shift.
    /// </summary>
    public static ChannelTriplet CreateModeFour()
    {
        var lutAndPsiTableInfo = new ChannelTriplet();

        lutAndPsiTableInfo.SetFirst(4);

        lutAndPsiTableInfo.SetSecond(1);

        lutAndPsiTableInfo.SetThird(0);
        return lutAndPsiTableInfo;
    }

    /// <summary>
    /// Gets the number of components.
    /// </summary>
    /// <returns> The number of components. </returns>
    public int GetFirst()
    {
        return this.componentCount;
    }

    /// <summary>
    /// Sets the number of components.
    /// </summary>
    /// <param name="noOfComponents">
    /// The number of components.
    /// </param>
    public void SetFirst(int noOfComponents)
    {
        this.componentCount = noOfComponents;
    }

    /// <summary>
    /// Gets the number of bytes in each translated pixel.
    /// </summary>
    /// <returns> The number of bytes in each translated pixel. </returns>
    public int GetSecond()
    {
        return this.componentSize;
    }

    /// <summary>
    /// Sets the number of bytes in each translated pixel.
    /// </summary>
    /// <param name="noOfBytes">
    /// The number of bytes in each translated pixel.
    /// </param>
    public void SetSecond(int noOfBytes)
    {
        this.componentSize = noOfBytes;
    }

    /// <summary>
    /// Gets the shift used to combine bytes into one value.
    /// </summary>
    /// <returns> The bit shift at which bytes are combined. </returns>
    public int GetThird()
    {
        return this.shift;
    }

    /// <summary>
    /// Sets the shift used to combine bytes into one value.
    /// </summary>
    /// <param name="shiftCombine">
    /// The bit shift at which bytes are combined.
    /// </param>
    public void SetThird(int shiftCombine)
    {
        this.shift = shiftCombine;
    }

    /// <summary>
    /// Reads the entry of the static table at the given offset.
    /// </summary>
    /// <param name="tableIndex">
    /// The table index.
    /// </param>
    /// <returns>
    /// The read table.
    /// </returns>
    public static ChannelTriplet GetTriplet(int tableIndex)
    {
        // The offset of 3 maps tableIndex -3..3 onto rows 0..6; e.g. 0 reads row 3, which is 1, 1,
        // 0. Any other value throws IndexOutOfRangeException.
        return FromTable(psiTable, tableIndex + 3);
    }

    /// <summary>
    /// Reads a triplet from the table.
    /// </summary>
    /// <param name="table">
    /// The table.
    /// </param>
    /// <param name="index">
    /// The index.
    /// </param>
    /// <returns>
    /// The read table.
    /// </returns>
    public static ChannelTriplet FromTable(int[] table, int index)
    {
        // index counts rows, not elements: row 2 starts at element 6.
        index *= 3;

        var readTable = new ChannelTriplet();

        readTable.SetFirst(table[index]);

        readTable.SetSecond(table[index + 1]);

        readTable.SetThird(table[index + 2]);

        return readTable;
    }
    #endregion
}
