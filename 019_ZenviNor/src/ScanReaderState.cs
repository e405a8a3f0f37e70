/// <summary>
/// Holds the bit-level read position of a scan. Nothing here checks that the bit count and buffer
/// agree, so callers must keep them consistent.
/// </summary>
internal sealed class ScanReaderState
{
    #region Private Fields

    /// <summary>
    /// The bit count is how many bits of the buffer are still unread.
    /// </summary>
    private int bitCount;
    /// <summary>
    /// Unsigned, so shifting right never sign-extends the pending bits.
    /// </summary>
    private uint bitBuffer;
    private ValueKind7 reader;
    private uint position;
    /// <summary>
    /// Kept as unsigned, like the position, and stored without any range check.
    /// </summary>
    private uint marker;
    /// <summary>
    /// The array is stored by reference, and callers share it with the state.
    /// </summary>
    private BlockHeader2[] blocks;

    #endregion Private Fields

    #region Public Properties

    /// <summary>
    /// get the bit count
    /// </summary>
    public int GetBitCount()
    {
        return this.bitCount;
    }

    /// <summary>
    /// set the bit count
    /// </summary>
    /// <param name="value">Bit count to set.</param>
    public void SetBitCount(int value)
    {
        this.bitCount = value;
    }

    /// <summary>
    /// get the bit buffer
    /// </summary>
    public uint GetBitBuffer()
    {
        return this.bitBuffer;
    }

    /// <summary>
    /// set the bit buffer
    /// </summary>
    /// <param name="value">Bit buffer to set.</param>
    public void SetBitBuffer(uint value)
    {
        this.bitBuffer = value;
    }

    /// <summary>
    /// get the reader
    /// </summary>
    public ValueKind7 GetReader()
    {
        return this.reader;
    }

    /// <summary>
    /// set the reader
    /// </summary>
    /// <param name="value">Reader to set.</param>
    public void SetReader(ValueKind7 value)
    {
        this.reader = value;
    }

    /// <summary>
    /// get the position
    /// </summary>
    public uint GetPosition()
    {
        return this.position;
    }

    /// <summary>
    /// set the position
    /// </summary>
    /// <param name="value">Position to set.</param>
    public void SetPosition(uint value)
    {
        this.position = value;
    }

    /// <summary>
    /// get the marker
    /// </summary>
    public uint GetMarker()
    {
        return this.marker;
    }

    /// <summary>
    /// set the marker
    /// </summary>
    /// <param name="value">Marker to set.</param>
    public void SetMarker(uint value)
    {
        this.marker = value;
    }

    /// <summary>
    /// get the blocks
    /// </summary>
    public BlockHeader2[] GetBlocks()
    {
        return this.blocks;
    }

    /// <summary>
    /// set the blocks
    /// </summary>
    /// <param name="value">Blocks to set.</param>
    public void SetBlocks(BlockHeader2[] value)
    {
        this.blocks = value;
    }
    #endregion Public Properties

}
