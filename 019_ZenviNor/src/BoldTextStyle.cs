/*
 * Reports the Bold font style as its unit and the constant 4.0 from its numeric override.
 */
using System.Runtime.CompilerServices;

internal sealed class BoldTextStyle : CommandFactoryBase
{
    [SpecialName]
    internal override double __n0eedc3885a238fdf3f77b451()
    {
        return 4.0;
    }

    internal override FontStyle3 CreateUnit()
    {
        return FontStyle3.Bold;
    }
}
