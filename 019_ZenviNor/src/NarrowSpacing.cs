/// <summary>
/// Item kind whose single overridden value is the constant 153.
/// </summary>
internal sealed class NarrowSpacing : ItemKindBase
{
    [System.Runtime.CompilerServices.SpecialName]
    internal override double __n0eedc3885a238fdf3f77b451()
    {
        return 153;
    }
}
