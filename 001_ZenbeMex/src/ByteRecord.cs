/// <summary>
/// Wraps a byte payload as a dimk record; the second constructor mixes a value, truncated by the
/// byte cast, into the data through acia. FirstValue reads byte 0 and TailBytes returns the bytes
/// from index 1.
/// </summary>
internal sealed class ByteRecord : BinaryRecord5
{
    public ByteRecord(bool d, bool e, byte[] data)
        : base(RecordKind2.dimk, d, e, data)
    {
    }

    public ByteRecord(bool d, int value, byte[] data)
        : base(RecordKind2.dimk, d, false, ByteArrayHelper.acia(data, (byte)value))
    {
    }

    public int FirstValue()
    {
        return base.ecmc[0];
    }

    public byte[] TailBytes()
    {
        return ByteArrayHelper.achz(base.ecmc, 1, base.ecmc.Length);
    }
}
