/// <summary>
/// Item kind whose numeric base override always returns 18.
/// </summary>
internal sealed class HeadingFont : ItemKindBase
{
    [System.Runtime.CompilerServices.SpecialName]
    internal override double __n0eedc3885a238fdf3f77b451()
    {
        return 18d;
    }
}
