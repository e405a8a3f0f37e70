/// <summary>
/// Reads two little-endian Int16 values from the stream's current position into a new
/// ShortPairRecord built from d, then replaces d through ref and returns true.
/// </summary>
internal sealed class StreamShortDeserializer : HeaderReaderBase
{
    public StreamShortDeserializer()
    {
    }
    internal override bool Deserialize(ref RecordBase4 d, System.IO.Stream v)
    {
        ShortPairRecord record = new ShortPairRecord(d);
        System.IO.BinaryReader reader = new System.IO.BinaryReader(v);
        record.d(reader.ReadInt16());
        record.v(reader.ReadInt16());
        d = record;
        return true;
    }
}
