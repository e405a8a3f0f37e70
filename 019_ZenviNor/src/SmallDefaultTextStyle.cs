/// <summary>
/// Overrides the default size with 48 for this item kind.
/// </summary>
internal sealed class SmallDefaultTextStyle : ItemKindBase
{
    internal override double GetDefaultSize()
    {
        return 48d;
    }
}
