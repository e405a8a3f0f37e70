/// <summary>
/// Reads one little-endian unsigned 16-bit index from the stream into an IndexedElement that
/// replaces the given record.
/// </summary>
internal sealed class ShortHeaderReader : RecordReaderBase
{
    internal override bool ReadFrom(ref ShapeRecord5 record, global::System.IO.Stream stream)
    {
        IndexedElement element = new IndexedElement(record);
        var reader = new global::System.IO.BinaryReader(stream);
        element.SetIndex(reader.ReadUInt16());
        record = element;
        return true;
    }
}
