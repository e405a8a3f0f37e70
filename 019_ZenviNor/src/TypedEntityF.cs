/// <summary>
/// Command factory whose numeric override returns -4 and whose CreateUnit always yields
/// FontStyle3.Italic.
/// </summary>
internal sealed class TypedEntityF : CommandFactoryBase
{
    [System.Runtime.CompilerServices.SpecialName]
    internal override double __n0eedc3885a238fdf3f77b451()
    {
        return -4d;
    }

    internal override FontStyle3 CreateUnit()
    {
        return FontStyle3.Italic;
    }
}
