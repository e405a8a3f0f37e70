/*
 * Handles the St operation code by producing no plot object: ParseObject always sets plotObject to
 * null and leaves properties untouched.
 */
using ZenviNor.Extensions;
using ZenviNor.FileFormats.Plt.PltParsers;

internal sealed class PlotItemReader : KindBase
{
    internal override OperationCode GetKind()
    {
        return OperationCode.St;
    }

    internal override void ParseObject(ref PltParser.PltPlotProperties properties, out PltParser.PltPlotItems.PltPlotObject plotObject)
    {
        plotObject = null;
    }
}
