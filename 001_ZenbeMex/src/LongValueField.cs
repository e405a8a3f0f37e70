/// <summary>
/// Holds one 64-bit value as an 8-byte big-endian LongValue record. One constructor takes raw bytes
/// and the other encodes a long; GetValue decodes the bytes.
/// </summary>
internal sealed class LongValueField : BinaryRecord5
{
    public LongValueField(bool compress, bool iterativelyParsable, byte[] data)
        : base(RecordKind2.LongValue, compress, iterativelyParsable, data)
    {
    }

    public LongValueField(bool compress, long reserved)
        : base(RecordKind2.LongValue, compress, false, ToBytes(reserved))
    {
    }

    protected static byte[] ToBytes(long reserved)
    {
        // The cast to ulong keeps the bit pattern, so -1 becomes eight 0xFF bytes and GetValue
        // turns it back into -1.
        return EndianBitConverter.GetUInt64BigEndianBytes((ulong)reserved);
    }

    public long GetValue()
    {
        return (long)EndianBitConverter.ReadUInt64BigEndian(mData);
    }
}
