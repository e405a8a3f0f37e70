/*
 * Registered entity whose __n0eedc3885a238fdf3f77b451 value is 16 and whose label is "IPO;".
 */
using ZenviNor.FileFormats.Plt.PltParsers.PltParser.PltPlotItems;

internal sealed class SixteenUnitType : RegisteredEntity
{
	[System.Runtime.CompilerServices.SpecialName]
	internal override double __n0eedc3885a238fdf3f77b451()
	{
		return 16.0;
	}

	internal override string GetLabel()
	{
		return "IPO;";
	}
}
