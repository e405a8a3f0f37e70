/// <summary>
/// Reads two little-endian signed 16-bit values from the stream, X then Y, into a PositionRecord
/// that replaces the given record.
/// </summary>
internal sealed class PairInt16Reader : RecordReaderBase
{
    internal override bool ReadFrom(ref ShapeRecord5 record, global::System.IO.Stream stream)
    {
        PositionRecord position = new PositionRecord(record);
        var reader = new global::System.IO.BinaryReader(stream);
        position.SetX(reader.ReadInt16());
        position.SetY(reader.ReadInt16());
        record = position;
        return true;
    }
}
