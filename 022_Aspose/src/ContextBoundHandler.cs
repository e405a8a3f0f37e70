/// <summary>
/// Passes a ChannelSource to ImageContextBase and adds no behavior of its own.
/// </summary>
internal class ContextBoundHandler : ImageContextBase
{
    internal ContextBoundHandler(ChannelSource source)
        : base(source)
    {
    }
}
