/// <summary>
/// Wraps an existing RecordBase3 by passing it to the base constructor.
/// </summary>
internal sealed class CopyWrapper : RecordBase3
{
    internal CopyWrapper(RecordBase3 source) : base(source)
    {
    }
}
