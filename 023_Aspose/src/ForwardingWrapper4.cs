/// <summary>
/// Wraps another record by handing it unchanged to the base constructor.
/// </summary>
internal sealed class ForwardingWrapper4 : RecordBase3
{
    internal ForwardingWrapper4(RecordBase3 inner)
        : base(inner)
    {
    }
}
