using ZenviNor.FileFormats.Plt.PltParsers.PltParser;
using ZenviNor.FileFormats.Plt.PltParsers.PltParser.PltPlotItems;

/// <summary>
/// Plot command that produces no object.
/// </summary>
internal sealed class EndPlotCommand : KindBase
{
    /// <summary>
    /// Gets the command kind.
    /// </summary>
    internal override OperationCode GetKind()
    {
        return OperationCode.Ql;
    }

    /// <summary>
    /// Parses the plot object.
    /// </summary>
    /// <param name="plt">The plot properties.</param>
    /// <param name="xt">The parsed object.</param>
    internal override void ParseObject(ref PltPlotProperties plt, out PltPlotObject xt)
    {
        // Like the Dt command, this command yields null and changes no plot properties.
        xt = null;
    }
}
