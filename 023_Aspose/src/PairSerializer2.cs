/// <summary>
/// Casts the record to IDualValue and writes its first value, then its second, to the writer.
/// </summary>
internal sealed class PairSerializer2 : RecordWriterBase2
{
    public PairSerializer2() { }

    internal override void Write(Record3 record, System.IO.BinaryWriter writer)
    {
        IDualValue pair = (IDualValue)record;
        writer.Write(pair.GetFirst());
        writer.Write(pair.GetSecond());
    }
}
