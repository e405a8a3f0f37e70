using ZenviNor;

/// <summary>
/// A binary record that carries a raw payload
/// </summary>
[StringValue]
internal sealed class StreamableContent : BinaryRecord
{
    /// <summary>
    /// The payload
    /// </summary>
    private byte[] _payload;

    /// <summary>
    /// Initializes a new instance of the <see cref="StreamableContent"/> class.
    /// </summary>
    public StreamableContent()
    {
        // Fixed level for this record type.
        Level = 1016;
    }

    public override int GetBodyLength()
    {
        // The body length is the length of the payload that WriteBody writes.
        return GetPayload().Length;
    }

    public override int GetFlags()
    {
        return 5;
    }

    public byte[] GetPayload()
    {
        return _payload;
    }

    public void SetPayload(byte[] payload)
    {
        _payload = payload;
    }

    protected override void WriteBody(StreamContainer stream)
    {
        // Writes the payload as set, which GetBodyLength declares; nothing here handles a null
        // payload.
        stream.Write(GetPayload());
    }
}
