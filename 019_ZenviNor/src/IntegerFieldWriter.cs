/// <summary>
/// Writes a StateHolder6 record as its State() value cast to a 32-bit int.
/// </summary>
internal sealed class IntegerFieldWriter : SizedRecordWriter3
{
    protected override bool WriteRecord(RecordBase3 record, System.IO.BinaryWriter writer)
    {
        StateHolder6 holder = (StateHolder6)record;
        writer.Write((int)holder.State());
        return true;
    }
}
