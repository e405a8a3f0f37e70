/// <summary>
/// Holds a name, a source annotation and an index fixed at construction, plus one ContentHandler
/// tag that can be set later.
/// </summary>
internal sealed class ItemRecord {
    private readonly string name;
    private readonly PdfAnnotation2 source;
    private readonly int index;
    private ContentHandler tag;
    public ItemRecord(string name, PdfAnnotation2 source, int index) {
        this.name = name;
        this.source = source;
        this.index = index;
    }
    public PdfAnnotation2 Source() {
        return source;
    }
    public int Index() {
        return index;
    }
    public string Name() {
        return name;
    }
    public ContentHandler Tag() {
        return tag;
    }
    public void SetTag(ContentHandler value) {
        tag = value;
    }
}
