/// <summary>
/// Casts the record to IndexState2, writes its single value, and returns true.
/// </summary>
internal sealed class SingleValueWriter : SizedRecordWriter3
{
    protected override bool WriteRecord(RecordBase3 a, System.IO.BinaryWriter b)
    {
        var flag = (IndexState2)a;
        b.Write(flag.GetValue());
        return true;
    }
}
