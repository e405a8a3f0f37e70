/// <summary>
/// Byte reader over a whole array with the owner reset to zero.
/// </summary>
internal sealed class DefaultByteStreamReader : ByteStreamReader3
{
    public DefaultByteStreamReader(byte[] data) : base(data)
    {
        this.SetOwner(0);
    }
}
