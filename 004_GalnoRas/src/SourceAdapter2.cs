/// <summary>
/// Wraps a BufferedStream. Content-provider requests are passed to it, and its nodes are exposed as
/// a NodeSequence created with false.
/// </summary>
internal sealed class SourceAdapter2 : IGroupNode, IContentProvider
{
    private readonly BufferedStream document;
    internal SourceAdapter2(BufferedStream physicalDocument)
    {
        document = physicalDocument;
    }

    public IContentProvider GetContentProvider()
    {
        return document.GetContentProvider();
    }

    public PdfObject GetContent()
    {
        return new NodeSequence(document.GetNodes(), false);
    }
}
