/// <summary>
/// Holds per-source state for a ChannelSource: pen parameters, an untyped stack and an enabled
/// flag, all at defaults until changed.
/// </summary>
internal sealed class ChannelSourceState
{
    private readonly ChannelSource source = null;
    private PenParameters parameters = null;
    private readonly System.Collections.Stack stack = new System.Collections.Stack();
    private bool enabled = false;

    internal ChannelSourceState(ChannelSource source)
    {
        this.source = source;
    }
}
