/// <summary>
/// Item kind that reports a base scale of exactly 1.0.
/// </summary>
internal sealed class UnitValueKind : ItemKindBase
{
    internal override double BASESCALE()
    {
        return 1.0;
    }
}
