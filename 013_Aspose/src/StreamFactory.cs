/// <summary>
/// Wraps either kind of source in an IAsyncWorkItem, with the adapter chosen by overload.
/// </summary>
internal static class StreamFactory
{
    public static IAsyncWorkItem Wrap(AsyncWorkSource source)
    {
        return new AsyncWorkAdapter(source);
    }

    public static IAsyncWorkItem Wrap(ValueSource source)
    {
        return new ValueForwarder(source);
    }
}
