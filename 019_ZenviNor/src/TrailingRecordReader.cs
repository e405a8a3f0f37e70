/// <summary>
/// Wraps the record in a TrailingBytesRecord, skips forward by its GetFlags5 byte count when that
/// is nonzero, and returns the wrapper through the ref parameter.
/// </summary>
internal sealed class TrailingRecordReader : RecordReader11
{
    protected override bool ReadBody(ref RecordBase3 record, System.IO.BinaryReader reader)
    {
        TrailingBytesRecord result = new TrailingBytesRecord(record);
        if (result.GetFlags5() != 0)
        {
            reader.BaseStream.Seek((long)result.GetFlags5(), System.IO.SeekOrigin.Current);
        }
        record = result;
        return true;
    }
}
