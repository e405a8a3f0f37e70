/*
 * Handles the Nr operation code: ParseObject leaves the plot properties untouched and always
 * yields a null plot object.
 */
using ZenviNor.FileFormats.Plt.PltParsers.PltParser;
using ZenviNor.FileFormats.Plt.PltParsers.PltParser.PltPlotItems;

internal sealed class PltPlotObjectReader : KindBase
{
    internal override OperationCode GetKind() { return OperationCode.Nr; }
    internal override void ParseObject(ref PltPlotProperties plotOptions, out PltPlotObject plotObject) { plotObject = null; }
}
