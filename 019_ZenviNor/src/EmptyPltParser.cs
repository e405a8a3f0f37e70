/*
 * Registers under operation code Vs and yields no plot object: ParseObject leaves properties
 * untouched and outputs null.
 */
using ZenviNor.FileFormats.Plt.PltParsers.PltParser;
using ZenviNor.FileFormats.Plt.PltParsers.PltParser.PltPlotItems;

internal sealed class EmptyPltParser : KindBase
{
	[System.Runtime.CompilerServices.SpecialName]
	internal override OperationCode GetKind()
	{
		return OperationCode.Vs;
	}

	internal override void ParseObject(ref PltPlotProperties properties, out PltPlotObject plotObject)
	{
		plotObject = null;
	}
}
