/// <summary>
/// Wraps the record in an ExtraBytesRecord, skips forward by its GetFlags5 byte count when that is
/// nonzero, and hands the wrapper back through the ref parameter.
/// </summary>
internal sealed class ExtendedRecordReader8 : RecordReader11
{
    protected override bool ReadBody(ref RecordBase3 record, System.IO.BinaryReader reader)
    {
        ExtraBytesRecord result = new ExtraBytesRecord(record);
        if (result.GetFlags5() != 0)
        {
            reader.BaseStream.Seek((long)result.GetFlags5(), System.IO.SeekOrigin.Current);
        }
        record = result;
        return true;
    }
}
