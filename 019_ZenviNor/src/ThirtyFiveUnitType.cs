/*
 * Registered entity whose __n0eedc3885a238fdf3f77b451 value is 35 and whose label is "IPI;".
 */
using ZenviNor.FileFormats.Plt.PltParsers.PltParser.PltPlotItems;

internal sealed class ThirtyFiveUnitType : RegisteredEntity
{
	[System.Runtime.CompilerServices.SpecialName]
	internal override double __n0eedc3885a238fdf3f77b451()
	{
		return 35.0;
	}

	internal override string GetLabel()
	{
		return "IPI;";
	}
}
