/// <summary>
/// Adapts a ByteSink into a Stream and builds a new StreamDataProvider over the adapter's target on
/// each CreateContent call.
/// </summary>
internal sealed class StreamContentProvider : Transport
{
    private readonly ByteSinkAdapter sink;

    public StreamContentProvider(ByteSink byteSink)
    {
        sink = new ByteSinkAdapter(byteSink);
    }

    public System.IO.Stream Stream
    {
        get { return sink; }
    }

    public object CreateContent()
    {
        return new StreamDataProvider(sink.GetTarget());
    }
}
