/// <summary>
/// Casts the record to ShortValueHolder and writes its value with the writer's matching Write
/// overload, so any other record type makes the cast throw.
/// </summary>
internal sealed class ValueWriter12 : SizedRecordWriter3
{
    protected override bool
    WriteRecord
    (RecordBase3 drawInstance, System.IO.BinaryWriter writer)
    {
        ShortValueHolder holder = (ShortValueHolder)drawInstance;
        writer.Write(holder.GetShortValue());
        return true;
    }
}
