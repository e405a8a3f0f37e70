/// <summary>
/// Turns per-header counts into a running table of segment begin offsets, then reports how far a
/// position inside a chosen segment lies below int.MaxValue.
/// </summary>
internal sealed class SegmentOffsets
{
    #region Fields

    /// <summary>
    /// The objs begin offset.
    /// </summary>
    private readonly int[] objsBeginOffset;

    #endregion

    #region Constructors and Destructors

    public SegmentOffsets(ObjectHeader2[] objectHeaders)
    {
        // calculate the begin offset of each segment
        objsBeginOffset = new int[objectHeaders.Length];
        // At least one header is needed. For counts 3, 5, 2 the table becomes 0, 3, 8, and the
        // last count goes unused.
        objsBeginOffset[0] = 0;
        for (int i = 0; i < objectHeaders.Length - 1; i++)
        {
            objsBeginOffset[i + 1] = objectHeaders[i].Count() + objsBeginOffset[i];
        }
    }

    #endregion

    #region Methods

    public int GetRemainingLength(long currOffset, SymbolTableKind typeName)
    {
        const int num = int.MaxValue;

        return num - objsBeginOffset[(int)typeName] - (int)currOffset;
    }

    public int GetRemainingBytes(long remOffset, SymbolTableKind typeName)
    {
        const int num = int.MaxValue;

        return num - objsBeginOffset[(int)typeName] - (int)remOffset;
    }

    #endregion
}
