/// <summary>
/// Writes no bytes for a record; it moves the stream forward by GetFlags5, so the stream must
/// support seeking.
/// </summary>
internal sealed class ReservedSpaceSkipper : SizedRecordWriter3
{
    protected override bool WriteRecord(RecordBase3 record, System.IO.BinaryWriter writer)
    {
        if (record.GetFlags5() != 0)
        {
            writer.BaseStream.Seek((long)record.GetFlags5(), System.IO.SeekOrigin.Current);
        }

        return true;
    }
}
