/// <summary>
/// Reads two values from an ItemSource2 once at construction and serves entries from the second one
/// on request.
/// </summary>
internal sealed class TreeHandleCache
{
    private ObjectIdentifier leftHandle;
    private ICountedSequence store;

    public TreeHandleCache(ItemSource2 source)
    {
        // adhg is read twice; the first result becomes the handle and the second becomes the
        // store.
        this.leftHandle = (ObjectIdentifier)source.adhg();
        this.store = (ICountedSequence)source.adhg();
    }

    public ObjectIdentifier GetLeftHandle() {
        return this.leftHandle;
    }

    public CurrentItem GetStoreEntry(int index) {
        if (this.store == null)
            return null;

        return this.store.Extend(index, true);
    }
}
