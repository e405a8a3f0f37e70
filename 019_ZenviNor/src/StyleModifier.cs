/// <summary>
/// Reports type id 6, and its `Apply` leaves the message and buffer untouched.
/// </summary>
internal sealed class StyleModifier : TypeHandler
{
    internal override int GetTypeId()
    {
        return 6;
    }

    internal override void Apply(ProtocolMessage message, ref SegmentBuffer buffer)
    {
    }

}
