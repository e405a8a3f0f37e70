/// <summary>
/// Overrides GetSpacing to return a constant 9.0 on every call.
/// </summary>
internal sealed class FixedSpacingProvider : ItemKindBase
{
    [System.Runtime.CompilerServices.SpecialName]
    internal override double GetSpacing()
    {
        return 9.0;
    }
}
