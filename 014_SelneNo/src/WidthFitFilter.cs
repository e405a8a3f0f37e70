/*
 * Media query rule that matches when the format provider's dayu value is at least the device
 * width.
 */
using SelneNo;

internal sealed class WidthFitFilter : WidthMatchRule
{
    public WidthFitFilter(string name, ValueCodeBase value)
        : base(name, value)
    {
    }

    public override bool Matches(MediaQueryContext context)
    {
        return this.GetFormatProvider().dayu() >= context.GetDeviceSize().Width;
    }
}
