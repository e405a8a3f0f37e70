/*
 * Plot command of kind Dc; parsing always sets the result to null, so it produces no object and
 * leaves the properties untouched.
 */
using ZenviNor.FileFormats.Plt.PltParsers.PltParser;
using ZenviNor.FileFormats.Plt.PltParsers.PltParser.PltPlotItems;

/// <summary>
/// Plot command that produces no object.
/// </summary>
internal sealed class PltNullCommand2 : KindBase
{
    internal override OperationCode GetKind()
    {
        return OperationCode.Dc;
    }

    internal override void ParseObject(ref PltPlotProperties properties, out PltPlotObject result)
    {
        result = null;
    }
}
