/// <summary>
/// Media-query rule that matches whenever the context's bmbx() value is positive if its item count
/// is zero, and otherwise only when that value equals the count. The one-argument constructor uses
/// atzc as its value.
/// </summary>
internal sealed class SizeFilterRule : CountedItemBase
{
    public SizeFilterRule(string name, ValueCodeBase value) : base(name, value)
    {
    }

    public SizeFilterRule(string name) : base(name, CssValues.CssValueSet.atzc)
    {
    }

    public override bool Matches(MediaQueryContext context)
    {
        if (this.GetItemCount() == 0)
        {
            return context.GetFontDefaults().bmbx() > this.GetItemCount();
        }
        return context.GetFontDefaults().bmbx() == this.GetItemCount();
    }
}
