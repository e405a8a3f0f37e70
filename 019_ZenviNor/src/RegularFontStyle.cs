/*
 * Supplies the regular font style as its unit, together with the fixed value -1 from the
 * special-name override.
 */
using System.Runtime.CompilerServices;

internal sealed class RegularFontStyle : CommandFactoryBase
{
	[SpecialName]
	internal override double __n0eedc3885a238fdf3f77b451()
	{
		return -1.0;
	}

	internal override FontStyle3 CreateUnit()
	{
		return FontStyle3.Regular;
	}
}
