/// <summary>
/// Wraps another RecordBase3 by passing it unchanged to the base constructor.
/// </summary>
internal sealed class ChainedWrapper : RecordBase3
{
    internal ChainedWrapper(RecordBase3 inner) : base(inner)
    {
    }
}
