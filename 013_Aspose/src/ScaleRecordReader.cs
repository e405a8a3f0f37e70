/// <summary>
/// Reads a float, then a 32-bit integer that is stored as true only when it is positive.
/// </summary>
internal sealed class ScaleRecordReader : RecordReaderBase
{
    public ScaleRecordReader() { }

    internal override RecordBase ReadRecord(System.IO.BinaryReader reader)
    {
        ScaleRecord record = new ScaleRecord();

        record.d(reader.ReadSingle());
        record.d(reader.ReadInt32() > 0);
        return record;
    }
}
