/*
 * Handles the Oe operation code by producing no plot object: ParseObject always outputs null and
 * leaves the properties untouched.
 */
using ZenviNor.FileFormats.Plt.PltParsers;
using ZenviNor.FileFormats.Plt.PltParsers.PltParser.PltPlotItems;

internal sealed class EmptyPltHandler : KindBase
{
    internal override OperationCode GetKind()
    {
        return OperationCode.Oe;
    }

    internal override void ParseObject(ref PltParser.PltPlotProperties properties, out PltPlotObject plotObject)
    {
        plotObject = null;
    }
}
