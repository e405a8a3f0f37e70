/*
 * Accepts the UserEndLine message but produces no plot object and leaves the properties untouched;
 * a null properties reference still raises ArgumentNullException.
 */
using ZenviNor.FileFormats.Plt.PltParsers.PltParser;
using ZenviNor.FileFormats.Plt.PltParsers.PltParser.PltPlotItems;
using System;

internal sealed class NoOpPltCommand : EnumNameProvider
{
    internal override MessageType GetEnumValue() => MessageType.UserEndLine;

    internal override void ParseObject(
    ref PltPlotProperties properties,
    out PltPlotObject plotObject)
    {
        if (properties == null)
            throw new ArgumentNullException(ResourceStrings2.GetString(-923455702));
        plotObject = (PltPlotObject) null;
    }
}
