/// <summary>
/// An ItemBag of ParagraphSource built over the given items and context that also keeps the
/// supplied HandlerFactory in a read-only field.
/// </summary>
internal sealed class StyleScopeCollection : ItemBag<ParagraphSource>
{
    private readonly HandlerFactory handlerFactory;
    public StyleScopeCollection(Collection2 items, DocumentContext5 context, HandlerFactory factory)
        : base(items, context)
    {
        this.handlerFactory = factory;
    }
}
