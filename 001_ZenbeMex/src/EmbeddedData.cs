/// <summary>
/// Holds a byte array with a format key, TitleStyle unless one is given, and exposes the bytes
/// through achy, a stream or a write into another stream.
/// </summary>
internal sealed class EmbeddedData : IStreamLoader, IStreamProvider
{
    private readonly ResourceKey2 format;
    private readonly byte[] data;

    public EmbeddedData(byte[] data)
    {
        this.format = BuiltInStyles.TitleStyle;
        this.data = data;
    }

    public EmbeddedData(ResourceKey2 format, byte[] data)
    {
        this.data = data;
        this.format = format;
    }

    public byte[] GetBytes()
    {
        return ByteArrayHelper.achy(data);
    }

    public ResourceKey2 GetFormat()
    {
        return format;
    }

    public System.IO.Stream OpenStream()
    {
        // Wraps the same array without copying it; writable is false, so writes to the stream
        // throw NotSupportedException.
        return new System.IO.MemoryStream(data, false);
    }

    public void ReadInto(System.IO.Stream stream)
    {
        // Writes the whole array at the target stream's current position.
        stream.Write(data, 0, data.Length);
    }
}
