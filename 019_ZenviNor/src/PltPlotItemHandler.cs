/*
 * Handles the Sb operation code, but ParseObject always outputs a null plot object and leaves the
 * properties untouched.
 */
using ZenviNor.FileFormats.Plt.PltParsers.PltParser;
using ZenviNor.FileFormats.Plt.PltParsers.PltParser.PltPlotItems;

internal sealed class PltPlotItemHandler : KindBase
{
  [global::System.Runtime.CompilerServices.SpecialName]
  internal override OperationCode GetKind()
  {
    return OperationCode.Sb;
  }

  internal override void ParseObject(ref PltPlotProperties properties, out PltPlotObject plotObject)
  {
    plotObject = (PltPlotObject) null;
  }
}
