/// <summary>
/// Overrides the base metric so it always returns the constant 264.
/// </summary>
internal sealed class FixedWidthMetric : ItemKindBase
{
    internal override double __n0eedc3885a238fdf3f77b451()
    {
        return 264d;
    }
}
