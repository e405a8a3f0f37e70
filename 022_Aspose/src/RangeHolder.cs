internal sealed partial class RangeHolder
{
    private int index;

    private int size;

    private RangeHolder.LayerChannelInfo channelInfo;

    /// <summary>
    /// Stores the index, size and channel info exactly as passed in, without any checks.
    /// </summary>
    public RangeHolder(int index, int size, RangeHolder.LayerChannelInfo channelInfo)
    {
        this.index = index;
        this.size = size;
        this.channelInfo = channelInfo;
    }
}
