/// <summary>
/// Command bound to opcode Op that produces no plot object. ParseObject sets the output to null and
/// leaves the plot properties unchanged.
/// </summary>
internal sealed class PltNoOpCommand2 : KindBase
{
    
    #region Properties
    [global::System.Runtime.CompilerServices.SpecialName]
    internal override OperationCode GetKind()
    {
        return OperationCode.Op;
    }
    #endregion

    internal override void ParseObject(ref ZenviNor.FileFormats.Plt.PltParsers.PltParser.PltPlotProperties plotProperties, out ZenviNor.FileFormats.Plt.PltParsers.PltParser.PltPlotItems.PltPlotObject plotObject)
    {
        plotObject = null;
    }
}
