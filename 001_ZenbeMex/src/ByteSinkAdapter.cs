/// <summary>
/// Passes bytes straight to the writer without changing them. Encrypt writes raw bytes and Decrypt
/// writes a buffer.
/// </summary>
internal sealed class ByteSinkAdapter : IBufferTransformer
{
    internal ByteSinkAdapter(IBufferWriter3 d)
    {
        this.writer = d;
    }

    public void Encrypt(byte[] d)
    {
        this.writer.WriteRaw(d);
    }

    void IBufferTransformer.Decrypt(byte[] d)
    {
        this.writer.WriteBuffer(d);
    }

    private readonly IBufferWriter3 writer;
}
