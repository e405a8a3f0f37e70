/// <summary>
/// Represents a channel record.
/// </summary>
internal sealed partial class ChannelRecord
{
    /// <summary>
    /// All three fields are readonly, so a record never changes after construction; dataLength is
    /// stored as given, with no check.
    /// </summary>
    private readonly int channelId;

    private readonly int dataLength;

    private readonly ChannelRecord.ChannelKind channelKind;

    public ChannelRecord(int channelId, int dataLength, ChannelRecord.ChannelKind channelKind)
    {
        this.channelId = channelId;
        this.dataLength = dataLength;
        this.channelKind = channelKind;
    }

    /// <summary>
    /// Gets the channel id.
    /// </summary>
    public int GetChannelId()
    {
        return this.channelId;
    }

    /// <summary>
    /// Gets the pixels data length.
    /// </summary>
    public int GetDataLength()
    {
        return this.dataLength;
    }

    /// <summary>
    /// Gets the channel kind.
    /// </summary>
    public ChannelRecord.ChannelKind GetChannelKind()
    {
        return this.channelKind;
    }
}
