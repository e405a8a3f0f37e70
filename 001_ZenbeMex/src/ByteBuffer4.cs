/// <summary>
/// Stores the result of ByteUtil.Copy applied to the constructor's data, and both readers return
/// ByteUtil.Copy of that field; ReadPayload simply calls CopyPayload.
/// </summary>
internal sealed class ByteBuffer4 : ByteBlockBase
{
    internal byte[] payload;

    public ByteBuffer4(FontMetrics3 metrics, byte[] data) : base(false, metrics)
    {
        payload = ByteUtil.Copy(data);
    }

    public byte[] CopyPayload()
    {
        return ByteUtil.Copy(payload);
    }

    public byte[] ReadPayload()
    {
        return CopyPayload();
    }
}
