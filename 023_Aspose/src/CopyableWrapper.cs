/// <summary>
/// Passes a RecordBase3 to the base constructor and adds no members.
/// </summary>
internal sealed class CopyableWrapper : RecordBase3
{
    internal CopyableWrapper(RecordBase3 source) : base(source)
    {
    }
}
