/*
 * Handles the SetAbsolute operation: it never yields a plot object and, unless the scale settings'
 * edrt flag is set, calls edib(true) on the pen.
 */
using System;
using PltPlotProperties = ZenviNor.FileFormats.Plt.PltParsers.PltParser.PltPlotProperties;
using PltPlotObject = ZenviNor.FileFormats.Plt.PltParsers.PltParser.PltPlotItems.PltPlotObject;

internal sealed class PlotStartCommand : KindBase
{
    [System.Runtime.CompilerServices.SpecialName]
    internal override OperationCode GetKind()
    {
        return OperationCode.SetAbsolute;
    }

    internal override void ParseObject(ref PltPlotProperties properties, out PltPlotObject result)
    {
        if (properties == null)
        {
            throw new ArgumentNullException(ResourceStrings2.GetString(-923462116));
        }
        result = null;
        // When edrt is set the pen is left unchanged; null properties have already thrown above.
        if (properties.GetScaleSettings().edrt())
        {
            return;
        }
        properties.GetPen().edib(true);
    }
}
