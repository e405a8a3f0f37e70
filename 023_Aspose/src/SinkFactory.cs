/// <summary>
/// Always returns a new BufferSink, whatever factory is passed.
/// </summary>
internal static class SinkFactory
{
    public static ISink CreateSink(BufferFactory3 factory)
    {
        return new BufferSink();
    }
}
