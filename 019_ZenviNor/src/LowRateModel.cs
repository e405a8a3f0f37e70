/// <summary>
/// ItemKindBase subclass whose single override always returns 45.0.
/// </summary>
internal sealed class LowRateModel : ItemKindBase
{
    internal override double __n0eedc3885a238fdf3f77b451()
    {
        return 45.0;
    }
}
