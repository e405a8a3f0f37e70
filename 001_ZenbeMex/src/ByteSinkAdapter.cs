/// <summary>
/// Forwards bytes to the wrapped IBufferWriter3 without changing them: Encrypt goes to WriteRaw,
/// the explicit Decrypt to WriteBuffer.
/// </summary>
internal sealed class ByteSinkAdapter : IBufferTransformer
{
    internal ByteSinkAdapter(IBufferWriter3 bufferWriter)
    {
        this.writer = bufferWriter;
    }

    public void Encrypt(byte[] data)
    {
        this.writer.WriteRaw(data);
    }

    void IBufferTransformer.Decrypt(byte[] data)
    {
        this.writer.WriteBuffer(data);
    }

    private readonly IBufferWriter3 writer;
}
