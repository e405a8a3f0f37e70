/// <summary>
/// Wraps a loaded ZenbeMex document, and both content accessors return it.
/// </summary>
internal sealed class DocumentHolder : LoadResult
{
    /// <summary>
    /// May be null; GetItemCount then reports zero, and both content accessors return null.
    /// </summary>
    private ZenbeMex.Document document;

    internal DocumentHolder(ZenbeMex.Document document)
    {
        // The constructor goes through SetDocument, the same setter callers can use to replace the
        // document.
        SetDocument(document);
    }

    internal ZenbeMex.Document Document()
    {
        return this.document;
    }

    internal void SetDocument(ZenbeMex.Document value)
    {
        this.document = value;
    }

    [System.Runtime.CompilerServices.SpecialName]
    public object GetContent()
    {
        return this.Document();
    }

    [System.Runtime.CompilerServices.SpecialName]
    public object __n7a89565ebaf66d0ee416aa4e()
    {
        return this.Document();
    }

    [System.Runtime.CompilerServices.SpecialName]
    public int GetItemCount()
    {
        ZenbeMex.Document document = this.Document();
        // The item count is the document's page count, so a three-page document gives 3.
        return (document == null) ? 0 : document.PageCount;
    }

    /// <summary>
    /// Returns null whatever the argument, so pages are not reachable by index through this holder.
    /// </summary>
    public object GetItem(int nodeType)
    {
        return null;
    }
}
