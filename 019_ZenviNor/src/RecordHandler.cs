/// <summary>
/// Overrides both chunk-writing hooks with empty bodies, so neither writes anything.
/// </summary>
internal sealed class RecordHandler : ChunkWriterBase
{
    public override void WriteChunk(Element5 element, BinaryStreamReader2 reader, PositionedRecord record) { }
    public override void WriteHeader(Element5 element, BinaryRecordWriter7 writer) { }
}
