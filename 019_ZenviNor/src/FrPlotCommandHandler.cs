/*
 * Handles the Fr plot command, which takes no arguments. Outside polygon mode it flushes and then
 * resets any pending items in the scale settings. It never returns an object.
 */
using System;
using ZenviNor.FileFormats.Plt.PltParsers.PltParser;
using ZenviNor.FileFormats.Plt.PltParsers.PltParser.PltPlotItems;

internal sealed class FrPlotCommandHandler : KindBase
{
    internal override OperationCode GetKind()
    {
        return OperationCode.Fr;
    }

    internal override void ParseObject(ref PltPlotProperties properties, out PltPlotObject obj)
    {
        if (properties == null)
        {
            throw new ArgumentNullException(ResourceStrings2.GetString(-923462170));
        }
        obj = null;
        if (GetObjectCount() > 0)
        {
            // Extra arguments are reported with their count, but they do not stop the flush below.
            ApplyTitle(string.Format(ResourceStrings2.GetString(-923462698), GetObjectCount()));
        }
        if (!properties.GetScaleSettings().IsPolygonMode())
        {
            // Flush comes before Reset. With no pending items neither call is made, and in polygon
            // mode the item list is left untouched.
            if (properties.GetScaleSettings().GetItemCount() >= 1)
            {
                properties.GetScaleSettings().Flush();
                properties.GetScaleSettings().Reset();
            }
        }
    }
}
