/// <summary>
/// Item kind whose overridden value is always the constant 505.0.
/// </summary>
internal sealed class ConstantDoubleProvider : ItemKindBase
{
    [System.Runtime.CompilerServices.SpecialName]
    internal override double __n0eedc3885a238fdf3f77b451()
    {
        return 505.0;
    }
}
