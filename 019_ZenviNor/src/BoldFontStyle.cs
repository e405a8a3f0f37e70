/*
 * Supplies the bold font style as its unit, together with the fixed value 6 from the special-name
 * override.
 */
using System.Runtime.CompilerServices;

internal sealed class BoldFontStyle : CommandFactoryBase
{
	[SpecialName]
	internal override double __n0eedc3885a238fdf3f77b451()
	{
		return 6.0;
	}

	internal override FontStyle3 CreateUnit()
	{
		return FontStyle3.Bold;
	}
}
