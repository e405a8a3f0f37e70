/// <summary>
/// Base of the entries of a chunked store; an entry is built from the one read before it.
/// </summary>
internal abstract class IEntryStore
{
    protected IEntryStore()
    {
    }

    protected IEntryStore(IEntryStore source)
    {
    }
}
