/*
 * Handles the Os operation code: ParseObject ignores the plot properties and always returns a null
 * plot object.
 */
using ZenviNor.FileFormats.Plt.PltParsers.PltParser;

internal sealed class OsPltReader : KindBase
{
	internal override OperationCode GetKind()
	{
		return OperationCode.Os;
	}

	internal override void ParseObject(ref PltPlotProperties plotProperties, out ZenviNor.FileFormats.Plt.PltParsers.PltParser.PltPlotItems.PltPlotObject objectToPlot)
	{
		objectToPlot = null;
	}
}
