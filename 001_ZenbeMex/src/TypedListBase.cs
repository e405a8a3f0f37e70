/// <summary>
/// Resolver for FluentResult that forwards the items and loader to ResolverBase and stores the
/// given parser factory.
/// </summary>
internal sealed class TypedListBase : ResolverBase<FluentResult>
{
    private readonly ParserFactory2 parserFactory;

    public TypedListBase(NamedItemCollection items, DocumentLoader loader, ParserFactory2 parserFactory) : base(items, loader)
    {
        this.parserFactory = parserFactory;
    }
}
