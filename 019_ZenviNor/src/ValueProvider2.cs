/// <summary>
/// Always returns the constant 277 as a double.
/// </summary>
internal sealed class ValueProvider2 : ItemKindBase
{
    internal override double __n0eedc3885a238fdf3f77b451()
    {
        return 277d;
    }
}
