/// <summary>
/// Base for page layouts that builds an slz index and a TextRenderContext from a LayoutContext4. In
/// detached mode the index is set up with dzhd; otherwise it uses the document's crad(). The index
/// must exist first, because the text context is built from it.
/// </summary>
abstract internal class LayoutContextBase : IPageLayout2
{
    private readonly LayoutContext4 context;

    protected readonly TextRenderContext textContext;

    protected readonly slz index;

    protected LayoutContextBase(LayoutContext4 context, bool detached)
    {
        this.context = context;
        index = new slz(detached);
        if (detached)
            index.dzhd();
        else
            index.dzhc(context.Document().crad());

        textContext = new TextRenderContext(GetPageSettings(), context.Document(), detached, context);
    }

    [System.Runtime.CompilerServices.SpecialName]
    public LayoutContext4 GetPageHeader()
    {
        return context;
    }

    [System.Runtime.CompilerServices.SpecialName]
    public ITextMeasurer GetPageFooter()
    {
        return textContext;
    }

    [System.Runtime.CompilerServices.SpecialName]
    public IIndexedSource GetPageSettings()
    {
        return index;
    }
}
