/// <summary>
/// Wraps another RecordBase3, passing it unchanged to the base constructor.
/// </summary>
internal sealed class RecordWrapper : RecordBase3
{
    internal RecordWrapper(RecordBase3 record) : base(record)
    {
    }
}
