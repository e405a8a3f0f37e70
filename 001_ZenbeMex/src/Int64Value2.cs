/// <summary>
/// A binary blob holding a 64-bit integer.
/// </summary>
internal sealed class Int64Value2 : BinaryBlobBase
{
    public Int64Value2(bool fCrypto, bool isModified, byte[] rgb) : base(BitConfig.Int64, fCrypto, isModified, rgb)
    {
    }

    /// <summary>
    /// The value is encoded before the base constructor runs, and the second flag is always passed
    /// as false.
    /// </summary>
    public Int64Value2(bool isFlat, long byPos) : base(BitConfig.Int64, isFlat, false, EncodeLong(byPos))
    {
    }

    protected static byte[] EncodeLong(long byPos)
    {
        // The cast to ulong keeps the bits, so a negative value round-trips through DecodeLong; -1
        // is stored as ulong.MaxValue and read back as -1.
        return ByteWordConverter.FromUInt64((ulong) byPos);
    }

    public long DecodeLong()
    {
        return (long) ByteWordConverter.ToUInt64(Data);
    }
}
