/// <summary>
/// Holds a byte-array value for a record source, with typed read and write calls over the base
/// accessors, and fills it from a byte reader.
/// </summary>
internal sealed class ByteArrayValueHolder : ValueHolderBase<byte[]>
{
    /// <summary>
    /// Stores the source directly and leaves the flags at the base default.
    /// </summary>
    public ByteArrayValueHolder(IRecordSource info)
    {
        _source = info;
    }

    public ByteArrayValueHolder(IRecordSource info, ValueInfo flags) : base(info, flags)
    {
    }

    public byte[] ReadBytes()
    {
        return GetTypedValue();
    }

    public void WriteBytes(byte[] value)
    {
        SetTypedValue(value);
    }

    /// <summary>
    /// Goes through WriteBytes, so loading takes the same SetTypedValue path as any write.
    /// </summary>
    public override void LoadFrom(IByteReader visitor)
    {
        WriteBytes(visitor.ReadByteArray());
    }

    internal override object GetValue()
    {
        return ReadBytes();
    }
}
