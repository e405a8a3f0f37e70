/// <summary>
/// An item kind whose spacing is always 50.
/// </summary>
internal sealed class SpacingFifty : ItemKindBase
{
    internal override double GetSpacing()
    {
        return 50d;
    }
}
