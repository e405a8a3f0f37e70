/// <summary>
/// Passes its three constructor arguments to CommandHandlerBase and keeps an integer position.
/// </summary>
internal sealed class  NamedSource : CommandHandlerBase
{
    private int position;
    public NamedSource(ByteSink2 sink, ImageOptions options, string name) : base(sink, options, name)
    {
    }
}
