/// <summary>
/// Derives from IEntryStore, passing an existing store to the base constructor and adding no
/// members of its own.
/// </summary>
internal sealed class EntryStoreView : IEntryStore
{
    internal EntryStoreView(IEntryStore store) : base(store)
    {

    }
}
