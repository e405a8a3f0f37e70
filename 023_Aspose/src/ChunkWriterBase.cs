/// <summary>
/// Frames a subclass payload as a chunk: the payload size minus four as the length, the payload
/// itself, then the Crc32.d value over all payload bytes.
/// </summary>
internal abstract class ChunkWriterBase
{
    protected abstract byte[] GetPayload();

    protected ChunkWriterBase()
    {
    }

    public void WriteChunk(ChunkReader stream)
    {
        byte[] value = GetPayload();
        int crc = Crc32.d(value, value.Length);
        long length = value.Length - 4;
        stream.d((uint)length);
        ((ByteBuffer)stream).sziFd(value, 0, value.Length);
        stream.d((uint)crc);
    }
}
