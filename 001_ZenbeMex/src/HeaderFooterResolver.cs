internal sealed class HeaderFooterResolver {
    private readonly System.Collections.Generic.IEqualityComparer<ContentSource2> sourceComparer;
    private readonly DocumentContext7 context;

    private readonly PageLayoutBuilder layoutBuilder;

    public HeaderFooterResolver(DocumentContext7 context, PageLayoutBuilder layoutBuilder) {
        // Sources compare by reference, so equal-looking but distinct sources stay separate keys.
        sourceComparer = new ReferenceComparer();
        this.context = context;
        this.layoutBuilder = layoutBuilder;
    }
}
