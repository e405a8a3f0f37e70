/// <summary>
/// Command with kind Co that produces no plot object.
/// </summary>
internal sealed class PltCommand : KindBase
{
    internal override OperationCode GetKind()
    {
        return OperationCode.Co;
    }

    internal override void ParseObject(ref ZenviNor.FileFormats.Plt.PltParsers.PltParser.PltPlotProperties properties, out ZenviNor.FileFormats.Plt.PltParsers.PltParser.PltPlotItems.PltPlotObject plotObject)
    {
        // Always yields null, so parsing this command adds nothing to the plot.
        plotObject = null;
    }
}
