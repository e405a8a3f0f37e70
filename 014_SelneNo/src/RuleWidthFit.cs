/// <summary>
/// Matches when the format provider's width is at most the device width: 320 against 375 matches,
/// 400 does not.
/// </summary>
internal sealed class RuleWidthFit : WidthMatchFilter
{
    public RuleWidthFit(string text, ValueCodeBase font) : base(text, font)
    {
    }

    public override bool Matches(MediaQueryContext a)
    {
        return GetFormatProvider().GetWidth() <= a.GetDeviceSize().Width;
    }
}
