/*
 * Handles operation code Ss without ever producing a plot object. It rejects null properties and,
 * unless the scale settings' edrt check is true, calls edib(false) on the pen.
 */
using System;
using ZenviNor.FileFormats.Plt.PltParsers.PltParser;
using ZenviNor.FileFormats.Plt.PltParsers.PltParser.PltPlotItems;

internal sealed class PltPlotItemResolver : KindBase
{
    internal override OperationCode GetKind()
    {
        return OperationCode.Ss;
    }
    internal override void ParseObject(
        ref PltPlotProperties plotProperties, out PltPlotObject plotObject)
    {
        if (plotProperties == null)
        {
            throw new ArgumentNullException("plotProperties");
        }
        plotObject = null;
        if (plotProperties.GetScaleSettings().edrt())
        {
            return;
        }
        plotProperties.GetPen().edib(false);
    }
}
