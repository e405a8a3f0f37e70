/// <summary>
/// Answers questions about a ChannelSource from its d() count: HasAlpha holds when the count
/// exceeds zero, HasColor when it reaches two, and HasAtLeastChannels when it reaches the given
/// minimum.
/// </summary>
internal sealed class ChannelChecker
{
    private ChannelSource source;

    public ChannelChecker(ChannelSource reader)
    {
        source = reader;
    }

    public bool HasAlpha()
    {
        bool result = false;
        if (source.d() > 0)
        {
            result = true;
        }

        return result;
    }

    public bool HasColor()
    {
        return HasAtLeastChannels(2);
    }

    public bool HasAtLeastChannels(int channelCount)
    {
        bool result = false;
        if (source.d() >= channelCount)
        {
            result = true;
        }

        return result;
    }
}
