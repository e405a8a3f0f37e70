/// <summary>
/// Element source of kind Payload that also carries a MessageType, stored once by the constructor
/// and read back through GetAttributes.
/// </summary>
internal sealed class PayloadRecord : ElementSource2
{
    private MessageType attributes;

    internal PayloadRecord(long id, byte[] data, MessageType attributes)
        : base(id, data)
    {
        SetAttributes(attributes);
    }

    internal override NodeKind6 GetElement()
    {
        return NodeKind6.Payload;
    }

    internal MessageType GetAttributes()
    {
        return attributes;
    }

    private void SetAttributes(MessageType value)
    {
        attributes = value;
    }
}
