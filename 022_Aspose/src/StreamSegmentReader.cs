/// <summary>
/// Keeps a segment of a given length from a stream container. A buffer of that length, taken from a
/// shared cache, is filled from the source; the returned count is kept as bytesRead, and the source
/// position is recorded afterwards. Releasing managed resources passes the container to dog.vli
/// before base cleanup.
/// </summary>
internal sealed class StreamSegmentReader : Aspose.PSD.DisposableObject
{
    private readonly Aspose.PSD.StreamContainer container;
    private readonly ByteBuffer buffer;
    private long segmentLength;
    private long bytesRead;
    private long position;
    private ajs reader;
    private byte[] chunk;
    private long chunkOffset;
    private byte currentByte;
    private long bitPosition;
    private long startPosition;
    public StreamSegmentReader(Aspose.PSD.StreamContainer source, long length)
    {
        container = source;
        segmentLength = length;
        buffer = SharedCaches.wip(th.Standard).__n313998a9b71761ad0c46db33(length);
        ByteBuffer.adfo(buffer.jjj());
        bytesRead = (int)buffer.jjj(0, (int)buffer.jjj(), source);
        // Taken after the fill call, so any advance that call made is already included.
        startPosition = source.Position;
    }
    protected override void ReleaseManagedResources()
    {
        ((dog)dog.vli()).vli(container);
        base.ReleaseManagedResources();
    }
}
