/// <summary>
/// Holds a byte payload: the constructor stores ByteArrayHelper.achy of its input bytes in Data,
/// and both getters return ByteArrayHelper.achy of Data.
/// </summary>
internal sealed class EncodedPayload2 : ElementBase3
{
    public EncodedPayload2(CapStyle d, byte[] e)
        : base(false, d)
    {
        Data = ByteArrayHelper.achy(e);
    }

    public byte[] GetData()
    {
        return ByteArrayHelper.achy(this.Data);
    }

    public byte[] GetDataCopy()
    {
        return ByteArrayHelper.achy(this.Data);
    }
    public readonly byte[] Data;
}
