/// <summary>
/// Matches when the measured value is at least the required count.
/// </summary>
internal sealed class MinimumSizeFilter : CountedItemBase
{
    public MinimumSizeFilter(string name, ValueCodeBase value) : base(name, value)
    {
    }

    /// <summary>
    /// True when the measured value equals the item count or is larger.
    /// </summary>
    public override bool Matches(MediaQueryContext context) => context.GetFontDefaults().bmbt() >= GetItemCount();
}
