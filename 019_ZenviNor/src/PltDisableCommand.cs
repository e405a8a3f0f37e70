/*
 * A command of kind Pg that never produces a plot object and, when parsed, only marks itself
 * initialized, leaving the properties untouched.
 */
using PltPlotObject = ZenviNor.FileFormats.Plt.PltParsers.PltParser.PltPlotItems.PltPlotObject;
using PltPlotProperties = ZenviNor.FileFormats.Plt.PltParsers.PltParser.PltPlotProperties;

internal sealed class PltDisableCommand : KindBase
{
    internal override OperationCode GetKind()
    {
        return OperationCode.Pg;
    }

    internal override void ParseObject(ref PltPlotProperties properties, out PltPlotObject plotObject)
    {
        plotObject = null;
        SetInitialized(true);
    }
}
