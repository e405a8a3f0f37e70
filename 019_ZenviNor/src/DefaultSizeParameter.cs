/// <summary>
/// Supplies a fixed default size of 25 through the GetDefaultSize override.
/// </summary>
internal sealed class DefaultSizeParameter
    : ItemKindBase
{
    [System.Runtime.CompilerServices.SpecialName]
    internal override double GetDefaultSize()
    {
        return 25;
    }
}
