/// <summary>
/// Class BufferState.
/// </summary>
internal sealed class BufferState
{
    /// <summary>
    /// The first buffer
    /// </summary>
    private byte[] firstBuffer;

    /// <summary>
    /// The second buffer
    /// </summary>
    private byte[] secondBuffer;

    /// <summary>
    /// The entries
    /// </summary>
    private StyleRecord[] entries;

    /// <summary>
    /// The offsets
    /// </summary>
    private uint[] offsets;

    /// <summary>
    /// The flags
    /// </summary>
    private byte flags;

    /// <summary>
    /// The count
    /// </summary>
    private short count;

    /// <summary>Gets the first buffer.</summary>
    /// <value>The first buffer.</value>
    public byte[] GetFirstBuffer()
    {
        return this.firstBuffer;
    }
    /// <summary>Sets the first buffer.</summary>
    /// <value>The first buffer.</value>
    public void SetFirstBuffer(byte[] value)
    {
        this.firstBuffer = value;
    }

    /// <summary>Gets the second buffer.</summary>
    /// <value>The second buffer.</value>
    public byte[] GetSecondBuffer()
    {
        return this.secondBuffer;
    }
    /// <summary>Sets the second buffer.</summary>
    /// <value>The second buffer.</value>
    public void SetSecondBuffer(byte[] value)
    {
        this.secondBuffer = value;
    }

    /// <summary>
    /// Gets the entries.
    /// </summary>
    /// <value>The entries.</value>
    public StyleRecord[] GetEntries()
    {
        return this.entries;
    }
    /// <summary>
    /// Sets the entries.
    /// </summary>
    /// <value>The entries.</value>
    public void SetEntries(StyleRecord[] value)
    {
        this.entries = value;
    }

    /// <summary>
    /// Gets the offsets.
    /// </summary>
    /// <value>The offsets.</value>
    public uint[] GetOffsets()
    {
        return this.offsets;
    }
    /// <summary>
    /// Sets the offsets.
    /// </summary>
    /// <value>The offsets.</value>
    public void SetOffsets(uint[] value)
    {
        this.offsets = value;
    }

    /// <summary>Gets the flags.</summary>
    /// <value>The flags.</value>
    public byte GetFlags()
    {
        return this.flags;
    }
    /// <summary>Sets the flags.</summary>
    /// <value>The flags.</value>
    public void SetFlags(byte value)
    {
        this.flags = value;
    }

    /// <summary>Gets the count.</summary>
    /// <value>The count.</value>
    public short GetCount()
    {
        return this.count;
    }
    /// <summary>Sets the count.</summary>
    /// <value>The count.</value>
    public void SetCount(short value)
    {
        this.count = value;
    }
}
