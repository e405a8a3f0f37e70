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
        // The body length is fixed at 112 bytes regardless of the payload size.
        return 112;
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
        // Writes the payload as set; nothing here checks it against the fixed body length or
        // handles a null payload.
        stream.Write(GetPayload());
    }
}
