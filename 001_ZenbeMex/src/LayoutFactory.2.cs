/// <summary>
/// Content source that wraps the given ByteSource3 in a new hgx on every GetContent call.
/// </summary>
internal sealed class LayoutFactory : IContentSource2
{
    private readonly ByteSource3 mSource;

    public LayoutFactory(ByteSource3 source)
    {
        mSource = source;
    }

    public IByteHolder GetContent()
    {
        return new hgx(mSource);
    }
}
