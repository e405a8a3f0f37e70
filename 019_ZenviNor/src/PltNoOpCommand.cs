/*
 * Parses a plot command that has no effect: it changes no properties and always yields a null plot
 * object.
 */
using ZenviNor.FileFormats.Plt.PltParsers.PltParser;
using ZenviNor.FileFormats.Plt.PltParsers.PltParser.PltPlotItems;

internal sealed class PltNoOpCommand : KindBase
{
    internal override OperationCode GetKind()
    {
        return OperationCode.Mt;
    }

    internal override void ParseObject(ref PltPlotProperties a, out PltPlotObject b)
    {
        b = null;
    }
}
