/// <summary>
/// Matches only when the format provider's dayu() value equals the context's viewport width
/// exactly.
/// </summary>
internal class FilterByWidth : LocalizedElementBase
{
    public FilterByWidth(string name, ValueCodeBase format)
        : base(name, format)
    {
    }

    public override bool Matches(MediaQueryContext context)
    {
        return GetFormatProvider().dayu() == context.GetViewportSize().Width;
    }
}
