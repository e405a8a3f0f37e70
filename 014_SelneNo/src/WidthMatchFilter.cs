/// <summary>
/// Matches when the device width equals the expected value.
/// </summary>
internal class WidthMatchFilter : LocalizedElementBase
{
    public WidthMatchFilter(string name, ValueCodeBase value) : base(name, value)
    {
    }

    /// <summary>
    /// True only when the device width is exactly the configured value.
    /// </summary>
    public override bool Matches(MediaQueryContext input) => GetFormatProvider().dayu() == input.GetDeviceSize().Width;
}
