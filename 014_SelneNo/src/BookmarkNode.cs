/// <summary>
/// Exposes a computed style's bookmark level, target and label, each read by property key from the
/// style and wrapped in its own result type; instances come only through Create.
/// </summary>
internal sealed class BookmarkNode : StyleResolverBase
{
    BookmarkNode(ComputedStyle dictionary)
        : base(dictionary)
    {
    }

    internal static BookmarkNode Create(ComputedStyle dictionary)
    {
        return new BookmarkNode(dictionary);
    }

    public CssLength Level()
    {
        return GetFont(CssProperty2.BookmarkLevel);
    }

    public jld Target()
    {
        return jld.clux(GetPropertyValue(CssProperty2.BookmarkTarget));
    }

    public TokenList Label()
    {
        return TokenList.Create(GetPropertyValue(CssProperty2.BookmarkLabel));
    }
}
