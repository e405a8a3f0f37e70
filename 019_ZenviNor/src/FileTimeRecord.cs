/// <summary>
/// Holds offsets, time stamps and flags of a file record.
/// </summary>
internal sealed class FileTimeRecord
{
    #region Fields
    /// <summary>
    /// The four time values are kept as raw long counts; their setters store any value, negatives
    /// included, with no conversion or check.
    /// </summary>
    private long createdTicks;
    private long modifiedTicks;
    private long accessedTicks;
    private long writtenTicks;
    /// <summary>
    /// Start and end offsets are independent fields, and nothing here keeps endOffset at or above
    /// startOffset.
    /// </summary>
    private long startOffset;
    private long endOffset;
    /// <summary>
    /// Both flag words are stored whole as 64-bit unsigned values; this class never reads or
    /// interprets any single bit.
    /// </summary>
    private ulong attributeFlags;
    private ulong extendedFlags;
    #endregion

    #region Public Methods

    /// <summary>
    /// Each getter returns the last value passed to its setter, or zero on a new instance.
    /// </summary>
    public long GetStartOffset()
    {
        return startOffset;
    }

    public void SetStartOffset(long value)
    {
        startOffset = value;
    }

    public long GetEndOffset()
    {
        return endOffset;
    }

    public void SetEndOffset(long value)
    {
        endOffset = value;
    }

    public long GetCreatedTicks()
    {
        return createdTicks;
    }

    public void SetCreatedTicks(long value)
    {
        createdTicks = value;
    }

    public long GetModifiedTicks()
    {
        return modifiedTicks;
    }

    public void SetModifiedTicks(long value)
    {
        modifiedTicks = value;
    }

    public long GetAccessedTicks()
    {
        return accessedTicks;
    }

    public void SetAccessedTicks(long value)
    {
        accessedTicks = value;
    }

    public long GetWrittenTicks()
    {
        return writtenTicks;
    }

    public void SetWrittenTicks(long value)
    {
        writtenTicks = value;
    }

    public ulong GetAttributeFlags()
    {
        return attributeFlags;
    }

    public void SetAttributeFlags(ulong value)
    {
        attributeFlags = value;
    }

    public ulong GetExtendedFlags()
    {
        return extendedFlags;
    }

    public void SetExtendedFlags(ulong value)
    {
        extendedFlags = value;
    }
    #endregion
}
