/// <summary>
/// Presents a BufferedStream as a row node, returning its sibling and wrapping its data in a
/// DerSequence.
/// </summary>
internal sealed class ViewAdapter : IRowNode, IContentProvider
{
    private readonly BufferedStream source;

    internal ViewAdapter(BufferedStream source)
    {
        this.source = source;
    }

    public IContentProvider Sibling()
    {
        return source.GetSibling();
    }

    public PdfObject GetContent()
    {
        return new DerSequence(source.GetData());
    }
}
