/// <summary>
/// Holds a replaceable IProcessor. Handle swaps a null store for NullEventSink.Instance, so
/// SetStore(null) restores that default.
/// </summary>
internal class StoreProvider : IHandleProvider
{
    private IProcessor store = NullEventSink.Instance;

    public StoreProvider()
    {
    }

    public IProcessor Handle()
    {
        if (store == null)
        {
            store = NullEventSink.Instance;
        }

        return store;
    }

    public void SetStore(IProcessor value)
    {
        store = value;
    }
}
