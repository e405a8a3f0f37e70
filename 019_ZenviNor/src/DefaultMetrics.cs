/// <summary>
/// ItemKindBase subclass whose only override returns the constant 12.0.
/// </summary>
internal sealed class DefaultMetrics : ItemKindBase
{
    internal override double __n0eedc3885a238fdf3f77b451()
    {
        return 12.0;
    }
}
