/// <summary>
/// Handler for type id 7 whose Apply leaves the message and buffer untouched.
/// </summary>
sealed class NoOpStepHandler : TypeHandler
{
    internal override int GetTypeId() { return 7; }
    internal override void Apply(ProtocolMessage message, ref SegmentBuffer buffer) { }
}
