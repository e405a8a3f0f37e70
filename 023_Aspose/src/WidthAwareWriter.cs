///<summary>
/// Class representing structure of TIFF file. EP (BigTiff);
///</summary>
internal sealed class WidthAwareWriter : Int32Writer
{
    /// <inheritdoc />
    public WidthAwareWriter(ByteSource source) : base(source)
    {

    }

    #region BigTiff implementation

    /// <inheritdoc />
    protected internal override byte ByteOrder
    {
        get { return 8; }
    }

    /// <inheritdoc />
    protected internal override byte ChecksumSize
    {
        get { return 8; }
    }

    /// <inheritdoc />
    protected internal override byte CounterSize
    {
        get { return 8; }
    }

    /// <inheritdoc />
    protected internal override byte TagSize
    {
        get { return 20; }
    }

    /// <inheritdoc />
    internal override void WriteSigned(long value)
    {
        this.WriteUInt64((ulong)value);
    }

    /// <inheritdoc />
    internal override void WriteValue(ulong value)
    {
        this.WriteUInt64(value);
    }

    /// <inheritdoc />
    internal override void WriteCount(ulong value)
    {
        this.WriteUInt64(value);
    }

    /// <inheritdoc />
    protected internal override void WriteHeader()
    {
        // The byte-order mark is written first; the word after 43 holds the offset size,
        // followed by a zero word.
        this.WriteUInt16((ushort)((ByteLayout)this).GetByteOrder());
        this.WriteInt16((short)43);
        this.WriteUInt16((ushort)this.ByteOrder);
        this.WriteUInt16((ushort)0);
        // The first directory offset points right after this 8-byte field. For example, at
        // position 8 it writes 16, the BigTIFF header length.
        WriteSigned(this.GetPosition() + this.ByteOrder);
    }
    #endregion
}
