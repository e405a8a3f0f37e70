/// <summary>
/// Holds a ColorMode3 channel, set once at construction, over a CountedItem base built with 256.
/// </summary>
internal sealed class BufferedChannel : CountedItem
{
    private ColorMode3 channel;

    public BufferedChannel(RandomSource3 bw, ColorMode3 channel) : base(bw, 256)
    {
        this.channel = channel;
    }

    public ColorMode3 GetChannel()
    {
        return channel;
    }
}
