internal sealed partial class ScanlineState2
{
    /// <summary>
    /// Start, end and last tick counts are stored as given; nothing here orders them or ties them
    /// to each other.
    /// </summary>
    private long startTicks;
    private long endTicks;
    private long lastTicks;
    /// <summary>
    /// The channel count is held apart from the channels array and is not updated when the array is
    /// replaced.
    /// </summary>
    private int channelCount;
    private RecordHeader7[] channels;
    /// <summary>
    /// Row and column indexes are not checked against the tiles array.
    /// </summary>
    private int rowIndex;
    private int columnIndex;
    private BlockHeader4[] tiles;

    public long GetStartTicks() => startTicks;

    public void SetStartTicks(long value)
    {
        startTicks = value;
    }

    public long GetEndTicks() => endTicks;

    public void SetEndTicks(long value)
    {
        endTicks = value;
    }

    public long GetLastTicks() => lastTicks;

    public void SetLastTicks(long value)
    {
        lastTicks = value;
    }

    public int GetChannelCount() => channelCount;

    public void SetChannelCount(int value)
    {
        channelCount = value;
    }

    public RecordHeader7[] GetChannels() => channels;

    /// <summary>
    /// Array setters keep the caller's reference, so later changes to that array show through the
    /// getters.
    /// </summary>
    public void SetChannels(RecordHeader7[] value)
    {
        channels = value;
    }

    public int GetRowIndex() => rowIndex;

    public void SetRowIndex(int value)
    {
        rowIndex = value;
    }

    public int GetColumnIndex() => columnIndex;

    public void SetColumnIndex(int value)
    {
        columnIndex = value;
    }

    public BlockHeader4[] GetTiles() => tiles;

    public void SetTiles(BlockHeader4[] value)
    {
        tiles = value;
    }
}
