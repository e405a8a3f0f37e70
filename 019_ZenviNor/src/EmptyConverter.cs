/// <summary>
/// A chunk writer whose chunk and header writes both do nothing.
/// </summary>
internal sealed class EmptyConverter : ChunkWriterBase
{
    public override void WriteChunk(Element5 element, BinaryStreamReader2 reader, PositionedRecord record)
    {
    }

    public override void WriteHeader(Element5 element, BinaryRecordWriter7 writer)
    {
    }
}
