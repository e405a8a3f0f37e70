/// <summary>
/// An ItemKindBase whose numeric override always returns the constant 53.
/// </summary>
internal sealed class ReferenceUnit : ItemKindBase
{
    internal override double __n0eedc3885a238fdf3f77b451()
    {
        return 53;
    }
}
