/// <summary>
/// Supplies the default ratio.
/// </summary>
internal sealed class DefaultRatioSource : ItemKindBase
{
    internal override double GetRatio()
    {
        // Always 234, whatever the input.
        return 234d;
    }
}
