/// <summary>
/// A document-writer value store whose Store and Load always throw NotSupportedException; it keeps
/// no state.
/// </summary>
internal sealed class FontDataLoader : bhv, IValueStore<IAiDocumentWriter>
{
    public FontDataLoader()
    {
    }

    public void Store(IAiDocumentWriter rFilePackage)
    {
        throw new System.NotSupportedException();
    }

    public IAiDocumentWriter Load(string rFileName)
    {
        throw new System.NotSupportedException();
    }
}
