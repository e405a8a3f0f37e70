/// <summary>
/// Keeps the payload that the given ByteReader reads; construction throws unless that payload is a
/// BinaryPayloadWriter.
/// </summary>
internal sealed class ElementWrapper : ElementBase2
{
    private readonly BinaryPayloadWriter payloadWriter;

    public ElementWrapper(ByteReader reader)
    {
        this.payloadWriter = (BinaryPayloadWriter)reader.ReadPayload();
    }
}
