/// <summary>
/// An item kind whose spacing is always 565.
/// </summary>
internal sealed class SpacingLarge : ItemKindBase
{
    internal override double GetSpacing()
    {
        return 565d;
    }
}
