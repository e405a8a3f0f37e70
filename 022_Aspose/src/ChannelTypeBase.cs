/// <summary>
/// A record at a stream offset that keeps a channel index for subclasses, which each supply the
/// channel's name.
/// </summary>
internal abstract class ChannelTypeBase : RecordBase {
    protected int channelIndex;
    internal abstract string GetChannelName();
    internal ChannelTypeBase(long offset, int channelIndex) : base(offset) {
        this.channelIndex = channelIndex;
    }
    public int GetChannelIndex() {
        return this.channelIndex;
    }
}
