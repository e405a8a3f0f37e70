/// <summary>
/// Supplies a fixed scale value of 531 for this item kind.
/// </summary>
internal sealed class MaxScaleProvider : ItemKindBase
{
    [System.Runtime.CompilerServices.SpecialName]
    internal override double GetScale()
    {
        return 531d;
    }
}
