/// <summary>
/// Item kind whose one overridden double-valued member always returns zero.
/// </summary>
internal sealed class DefaultOffsetProvider : ItemKindBase
{
    [System.Runtime.CompilerServices.SpecialName]
    internal override double __n0eedc3885a238fdf3f77b451()
    {
        return 0;
    }
}
