/// <summary>
/// Holds five values for the rest of the program: a source ChannelData, a byte buffer, a length, a
/// flags byte and an array of BufferState. Each value has a getter and a setter method of the same
/// name. Setters store the given value or reference as-is, with no checks.
/// </summary>
internal sealed class ChannelData2
{
    private ChannelData source;
    private byte[] data;
    private int length;
    private byte flags;
    private BufferState[] channels;

    public ChannelData2()
    {
    }

    public ChannelData Source()
    {
        return this.source;
    }

    public void Source(ChannelData value)
    {
        this.source = value;
    }

    public byte[] Data()
    {
        return this.data;
    }

    public void Data(byte[] value)
    {
        this.data = value;
    }

    public int Length()
    {
        return this.length;
    }

    public void Length(int value)
    {
        this.length = value;
    }

    public byte Flags()
    {
        return this.flags;
    }

    public void Flags(byte value)
    {
        this.flags = value;
    }

    public BufferState[] Channels()
    {
        return this.channels;
    }

    public void Channels(BufferState[] value)
    {
        this.channels = value;
    }
}
