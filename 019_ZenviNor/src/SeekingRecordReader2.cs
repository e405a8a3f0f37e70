/// <summary>
/// Wraps the record in a RecordReader2 and, when its flags value is nonzero, moves the stream by
/// that amount from the current position.
/// </summary>
internal sealed class SeekingRecordReader2 : RecordReader11
{
    protected override bool ReadBody(ref RecordBase3 record, System.IO.BinaryReader reader)
    {
        RecordReader2 result = new RecordReader2(record);
        if (result.GetFlags5() != 0)
        {
            reader.BaseStream.Seek(result.GetFlags5(), System.IO.SeekOrigin.Current);
        }

        record = result;
        return true;
    }
}
