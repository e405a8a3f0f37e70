/*
 * Item kind whose __n0eedc3885a238fdf3f77b451 override returns the fixed value 501.
 */
using ZenviNor.FileFormats.Plt.PltParsers.PltParser.PltPlotItems;

internal sealed class LargeUnitType : ItemKindBase
{
	[System.Runtime.CompilerServices.SpecialName]
	internal override double __n0eedc3885a238fdf3f77b451()
	{
		return 501.0;
	}
}
