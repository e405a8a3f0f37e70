/// <summary>
/// Handler for operation code Oh that reads nothing from the properties and always returns a null
/// plot object.
/// </summary>
internal sealed class PltEmptyPlotParser : KindBase
{
    [System.Runtime.CompilerServices.SpecialName]
    internal override OperationCode GetKind()
    {
        return OperationCode.Oh;
    }

    internal override void ParseObject(
      ref ZenviNor.FileFormats.Plt.PltParsers.PltParser.PltPlotProperties properties,
      out ZenviNor.FileFormats.Plt.PltParsers.PltParser.PltPlotItems.PltPlotObject plotObject)
    {
        plotObject = null;
    }
}
