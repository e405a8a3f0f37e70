internal sealed class HeaderWriter : FieldWriterBase
{
    public HeaderWriter(DataSource source) : base(source)
    {
    }

    /// <summary>
    /// Data, value and count fields all take eight bytes each, so offsets and counts are written as
    /// 64-bit values.
    /// </summary>
    protected internal override byte GetDataSize()
    {
        return 8;
    }

    protected internal override byte GetValueSize()
    {
        return 8;
    }

    protected internal override byte GetCountSize()
    {
        return 8;
    }

    protected internal override byte GetTailSize()
    {
        return 20;
    }

    internal override void WriteValue(long value)
    {
        base.d((ulong)value);
    }

    internal override void WriteValue2(ulong value)
    {
        base.d(value);
    }

    internal override void WriteValue(ulong value)
    {
        base.d(value);
    }

    /// <summary>
    /// The byte-order mark goes out, then 43, then the offset size from GetDataSize() and a zero
    /// pad, then an offset equal to the current position plus GetDataSize().
    /// </summary>
    protected internal override void WriteHeader()
    {
        base.d((ushort)ByteOrder());
        base.d((short)43);
        base.d((ushort)GetDataSize());
        base.d((ushort)0);
        WriteValue(base.d() + GetDataSize());
    }

}
