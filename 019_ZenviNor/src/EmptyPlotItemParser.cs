/*
 * Handles the Pp plot operation by producing no object: ParseObject always sets its output to null
 * and leaves the properties unchanged.
 */
using ZenviNor.FileFormats.Plt.PltParsers.PltParser;
using ZenviNor.FileFormats.Plt.PltParsers.PltParser.PltPlotItems;
internal sealed class EmptyPlotItemParser : KindBase
{
	internal override OperationCode GetKind()
	{
		return OperationCode.Pp;
	}

	internal override void ParseObject(ref PltPlotProperties A_1, out PltPlotObject A_2)
	{
		A_2 = null;
	}
}
