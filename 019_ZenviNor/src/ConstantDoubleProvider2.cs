/// <summary>
/// Overrides the ItemKindBase value to return the fixed constant 79.0 on every call.
/// </summary>
internal sealed class ConstantDoubleProvider2 : ItemKindBase
{
    internal override double __n0eedc3885a238fdf3f77b451()
    {
        return 79.0;
    }
}
