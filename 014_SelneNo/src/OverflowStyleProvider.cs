internal sealed partial class OverflowStyleProvider : StyleSourceBase
{
    internal static OverflowStyleProvider Create(StyleSource source)
    {
        return new OverflowStyleProvider(source);
    }

    public ItemListWrapper2 GetOverflowStyle()
    {
        // Reads only OverflowY and wraps whatever GetValue returns through
        // ItemListWrapper2.Create.
        return ItemListWrapper2.Create(GetValue(CssProperty.OverflowY));
    }
}
