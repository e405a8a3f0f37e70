/// <summary>
/// Stores a factory together with its arguments and calls it on demand.
/// </summary>
internal sealed class DeferredCall
{
    private readonly object[] arguments;
    private readonly DeferredCall.ResultFactory factory;

    public DeferredCall(DeferredCall.ResultFactory factory, params object[] arguments)
    {
        this.factory = factory;
        // The array is kept as passed, so later changes to it are visible on Invoke.
        this.arguments = arguments;
    }

    public ByteArrayStreamSource[] Invoke()
    {
        // The factory runs on every call, and results are not cached.
        return this.factory.Invoke(this.arguments);
    }

    public delegate ByteArrayStreamSource[] ResultFactory(params object[] arguments);
}
