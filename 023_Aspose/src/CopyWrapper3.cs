/// <summary>
/// Wraps an existing RecordBase3 by handing it to the base constructor.
/// </summary>
internal sealed class CopyWrapper3 : RecordBase3
{
    internal CopyWrapper3(RecordBase3 obj)
        : base(obj)
    { }
}
