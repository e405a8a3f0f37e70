/// <summary>
/// Type handler that reports id 8 and whose Apply leaves the message and buffer untouched.
/// </summary>
internal sealed class DefaultIntRecord : TypeHandler
{
    internal override int GetTypeId()
    {
        return 8;
    }

    internal override void Apply(ProtocolMessage message, ref SegmentBuffer buffer)
    {
    }
}
