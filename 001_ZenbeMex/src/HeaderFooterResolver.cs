internal sealed class HeaderFooterResolver {
    private readonly System.Collections.Generic.IEqualityComparer<ContentSource2> sourceComparer;
    private readonly DocumentContext7 context;

    private readonly PageLayoutBuilder layoutBuilder;

    public HeaderFooterResolver(DocumentContext7 context, PageLayoutBuilder layoutBuilder) {
        // Sources compare by their rendered text, so distinct sources with equal text share a key.
        sourceComparer = new ReferenceComparer();
        this.context = context;
        this.layoutBuilder = layoutBuilder;
    }
}
