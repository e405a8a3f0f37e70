/*
 * Reader for the Ustatsoff message type that produces no plot object. ParseObject throws
 * ArgumentNullException when properties is null and otherwise sets plotObj to null.
 */
using System;

internal sealed class PltObjectReader : EnumNameProvider
{
    internal override MessageType GetEnumValue()
    {
        return MessageType.Ustatsoff;
    }

    internal override void ParseObject(
        ref ZenviNor.FileFormats.Plt.PltParsers.PltParser.PltPlotProperties properties,
        out ZenviNor.FileFormats.Plt.PltParsers.PltParser.PltPlotItems.PltPlotObject plotObj)
    {
        if (properties == null)
        {
            throw new ArgumentNullException("properties");
        }

        plotObj = null;
    }
}
