/// <summary>
/// A RecordBase3 subclass that adds nothing and passes the given inner record straight to the base
/// constructor.
/// </summary>
internal sealed class ChainedNode : RecordBase3
{
    internal ChainedNode(RecordBase3 inner) : base(inner) { }
}
