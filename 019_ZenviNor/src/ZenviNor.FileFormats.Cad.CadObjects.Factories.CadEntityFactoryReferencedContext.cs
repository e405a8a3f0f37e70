/// <summary>
/// Base for tables tied to a render context: it keeps the context and takes the context's entry
/// queue once, at construction.
/// </summary>
internal abstract class DocumentTableBase
{
    internal global::IRenderContext sourceDocument;

    internal global::SyncQueue<global::IBinaryRecord> itemCache;

    public DocumentTableBase(global::IRenderContext factory)
    {
        sourceDocument = factory;
        itemCache = factory.GetEntries();
    }
}
