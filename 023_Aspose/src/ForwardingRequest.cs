/// <summary>
/// Adds nothing to RecordBase3 and only hands the parent record to the base constructor.
/// </summary>
internal sealed class ForwardingRequest : RecordBase3
{
    internal ForwardingRequest(RecordBase3 parent) : base(parent)
    {
    }
}
