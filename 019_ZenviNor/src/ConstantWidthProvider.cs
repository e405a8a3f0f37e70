/// <summary>
/// Overrides one base hook to always return 114.
/// </summary>
internal sealed class ConstantWidthProvider : ItemKindBase
{
    internal override double __n0eedc3885a238fdf3f77b451()
    {
        return 114d;
    }
}
