/// <summary>
/// Media-query item matched against the context's font-default bmbt() value using the item count.
/// </summary>
internal sealed class ThresholdFilter : CountedItemBase
{
    public ThresholdFilter(string name, ValueCodeBase value) : base(name, value)
    {
    }

    public ThresholdFilter(string name) : base(name, CssValues.CssValueSet.atzc)
    {
    }

    public override bool Matches(MediaQueryContext context)
    {
        // A count of 0 matches any positive value; otherwise the values must be exactly equal.
        if (GetItemCount() == 0)
        {
            return context.GetFontDefaults().bmbt() > GetItemCount();
        }

        return (context.GetFontDefaults().bmbt() == GetItemCount());
    }
}
