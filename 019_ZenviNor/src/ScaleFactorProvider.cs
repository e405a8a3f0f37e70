/// <summary>
/// Overrides the base member to return the constant 3.
/// </summary>
internal sealed class ScaleFactorProvider : ItemKindBase
{
    internal override double __n0eedc3885a238fdf3f77b451()
    {
        return 3d;
    }
}
