/// <summary>
/// Item kind whose overridden numeric value is fixed at 245.0.
/// </summary>
internal sealed class OpacityDefault : ItemKindBase
{
    [System.Runtime.CompilerServices.SpecialName]
    internal override double __n0eedc3885a238fdf3f77b451()
    {
        return 245.0;
    }
}
