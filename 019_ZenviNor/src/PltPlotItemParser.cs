/*
 * Plot item parser for the Ustatus message type that checks its properties argument and yields no
 * plot object.
 */
using System;

internal sealed class PltPlotItemParser : EnumNameProvider
{
  internal override MessageType GetEnumValue()
  {
    return MessageType.Ustatus;
  }

  internal override void ParseObject(ref ZenviNor.FileFormats.Plt.PltParsers.PltParser.PltPlotProperties properties, out ZenviNor.FileFormats.Plt.PltParsers.PltParser.PltPlotItems.PltPlotObject plotObject)
  {
    if (properties == null)
    {
      throw new ArgumentNullException(ResourceStrings2.GetString(-923455681));
    }
    // Non-null properties still produce a null plot object.
    plotObject = null;
  }
}
