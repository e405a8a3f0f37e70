/// <summary>
/// An item kind whose overridden value is fixed at 22.0.
/// </summary>
internal sealed class FixedSizeProvider : ItemKindBase
{
    [System.Runtime.CompilerServices.SpecialName]
    internal override double __n0eedc3885a238fdf3f77b451()
    {
        return 22.0;
    }
}
