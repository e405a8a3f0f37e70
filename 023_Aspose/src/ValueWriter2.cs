/// <summary>
/// Casts the record to IValueSource, writes its one value to the stream and always returns true.
/// </summary>
internal sealed class ValueWriter2 : ValueSerializer
{
    internal override bool Write2(RecordBase4 record, System.IO.Stream stream)
    {
        IValueSource source = (IValueSource)record;
        new System.IO.BinaryWriter(stream).Write(source.GetValue());
        return true;
    }
}
