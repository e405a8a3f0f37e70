/// <summary>
/// Exposes a BufferedStream as a group node: parent lookup is forwarded to it, and each GetContent
/// call wraps its elements in a new ElementList.
/// </summary>
internal sealed class ItemAdapter : IGroupNode, IContentProvider {

    private readonly BufferedStream source;

    internal ItemAdapter(BufferedStream source) {
        this.source = source;
    }

    public IContentProvider GetParent() {
        return source.GetParent();
    }

    public PdfObject GetContent() {
        return new ElementList(source.GetElements(), false);
    }
}
