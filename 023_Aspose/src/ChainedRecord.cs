/// <summary>
/// Adds nothing to RecordBase3; it only passes the given record to the base constructor.
/// </summary>
internal sealed class ChainedRecord : RecordBase3
{
    internal ChainedRecord(RecordBase3 cmd)
        : base(cmd)
    {
    }
}
