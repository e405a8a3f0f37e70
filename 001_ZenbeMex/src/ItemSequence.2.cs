/// <summary>
/// Pairs a byte stream with the resource key it was opened for. The factories go from a file name
/// to a key to an opened stream. The instance hands out a certificate chain for the key, a chunk
/// source over the stream, and the stream's position as its count.
/// </summary>
internal sealed class ItemSequence : IGenericSource
{
    private readonly IByteStream stream;
    private readonly ResourceKey2 key;

    public ItemSequence(IByteStream stream, ResourceKey2 key)
    {
        this.stream = stream;
        this.key = key;
    }

    public static ItemSequence FromDocument(ResourceKey2 key)
    {
        return new ItemSequence(Checksum.OpenStream(key), key);
    }

    public static ItemSequence FromFileName(string fileName)
    {
        return FromDocument(Checksum.ReadKey(fileName));
    }

    public object CreateEnumerator()
    {
        return new CertificateChain(key);
    }

    public int GetCount()
    {
        return stream.GetPosition();
    }

    public IStreamSource<IChunkReader> GetItems()
    {
        return new StreamSource2(stream);
    }
}
