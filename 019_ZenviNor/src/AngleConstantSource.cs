/// <summary>
/// Supplies the fixed value 36 from its one override of the base member.
/// </summary>
internal sealed class AngleConstantSource : ItemKindBase
{
    [System.Runtime.CompilerServices.SpecialName]
    internal override double __n0eedc3885a238fdf3f77b451()
    {
        return 36;
    }
}
