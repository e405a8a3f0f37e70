internal sealed class RecordWrapper2 : RecordBase3
{
    internal RecordWrapper2(RecordBase3 record) : base(record)
    { }
}
