/*
 * Handles the Fsdelete message: it reports MessageType.Fsdelete as its value, and parsing produces
 * no plot object.
 */
using System;
using System.Runtime.CompilerServices;
using PltPlotProperties = ZenviNor.FileFormats.Plt.PltParsers.PltParser.PltPlotProperties;
using PltPlotObject = ZenviNor.FileFormats.Plt.PltParsers.PltParser.PltPlotItems.PltPlotObject;

internal sealed class PltDeleteOperation : EnumNameProvider
{
    [SpecialName]
    internal override MessageType GetEnumValue()
    {
        return MessageType.Fsdelete;
    }

    internal override void ParseObject(ref PltPlotProperties plotProperties, out PltPlotObject plotObject)
    {
        // Null properties throw ArgumentNullException; otherwise the properties are left untouched
        // and the output is always null.
        if (plotProperties == null)
        {
            throw new ArgumentNullException(ResourceStrings2.GetString(-923455494));
        }
        plotObject = null;
    }
}
