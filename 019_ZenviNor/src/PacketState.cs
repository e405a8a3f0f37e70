/// <summary>
/// Mutable holder grouping a sequence number, a shape header and a stream bundle; the properties
/// read and write the fields with no checks.
/// </summary>
internal sealed class PacketState : FontTableBase
{
    private int sequence;
    private IndexedShape2 header;
    private StreamBundle payload;

    public int Sequence
    {
        get => this.sequence;
        set => this.sequence = value;
    }
    public IndexedShape2 Header
    {
        get => this.header;
        set => this.header = value;
    }
    public StreamBundle Payload
    {
        get => this.payload;
        set => this.payload = value;
    }
}
