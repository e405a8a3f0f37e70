/*
 * A binary record whose data section is the Payload bytes, written unchanged by WriteData after
 * GetDataLength reports their length.
 */
using SelneNo;

[Configuration(FormatKind.Binary)]
[Label]
internal sealed class RawDataBlock2 : BinaryRecord
{
    private byte[] payload;

    [DefaultConstructor]
    public RawDataBlock2()
    {
        SetFlags(1072);
    }

    public override int GetDataLength()
    {
        // When Payload is null, a one-byte array is created and kept, so this returns 1 and
        // WriteData writes that byte.
        return Payload != null ? Payload.Length : (Payload = new byte[1]).Length;
    }

    public override int GetFixedLength()
    {
        return 8;
    }

    /// <summary>
    /// Gets or sets the raw data to write.
    /// </summary>
    /// <value>The raw data.</value>
    [Serialized]
    public byte[] Payload
    {
        get { return this.payload; }
        set { this.payload = value; }
    }

    protected override void WriteData(StreamContainer dataStream)
    {
        dataStream.Write(Payload);
    }
}
