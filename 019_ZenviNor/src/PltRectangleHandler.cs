/*
 * Turns the Ra plot command into a plot object. It reads one or two numeric arguments as a point.
 * While the scale settings are suspended, it records either a rectangle to that point or a point
 * at the current line origin. It returns the same kind of object through result, and reports
 * malformed arguments through ApplyTitle.
 */
using ZenviNor.FileFormats.Plt.PltParsers;
using ZenviNor.FileFormats.Plt.PltParsers.PltParser;
using ZenviNor.FileFormats.Plt.PltParsers.PltParser.PltPlotItems;
using System;
internal sealed class PltRectangleHandler : KindBase
{
    [System.Runtime.CompilerServices.SpecialName]
    internal override OperationCode GetKind()
    {
        return OperationCode.Ra;
    }

    internal override void ParseObject(ref PltPlotProperties plotProperties, out PltPlotObject result)
    {
        if (plotProperties == null)
        {
            throw new ArgumentNullException("plotProperties");
        }

        result = null;

        // If the scale settings are already suspended, the command is skipped and result stays
        // null. This handler suspends them itself while it adds its own object.
        if (plotProperties.GetScaleSettings().IsSuspended())
        {
            return;
        }

        int argumentsCount = 0;
        float p1x = 0, p1y = 0;
        // Arguments after the second are only counted, so the count check below rejects them. A
        // non-numeric first or second argument is reported and ends the method with a null result.
        foreach (var arg in GetObjects())
        {
            argumentsCount++;
            if (argumentsCount == 1)
            {
                if (!(arg is NumericValue numericX))
                {
                    ApplyTitle($"Command Ra is wrong. Argument({argumentsCount}) value is '{arg}'");
                    return;
                }

                p1x = (float)numericX.GetValue();
            }
            if (argumentsCount == 2)
            {
                if (!(arg is NumericValue numericY))
                {
                    ApplyTitle($"Command Ra is wrong. Argument({argumentsCount}) value is '{arg}'");
                    return;
                }

                p1y = (float)numericY.GetValue();
            }
        }

        // Only one or two arguments pass. With one argument p1y stays 0, so an argument list of 5
        // gives the point (5, 0).
        if (argumentsCount < 1 || argumentsCount > 2)
        {
            ApplyTitle($"Command Ra is wrong. Undefined arguments count: '{argumentsCount}'.");
            return;
        }

        var _point = new Offset2D(p1x, p1y);

        plotProperties.GetScaleSettings().Suspend();

        // A point equal to the line origin would span no area, so a point at the origin is
        // produced instead of a rectangle.
        if (_point != plotProperties.GetLineProperties().GetOrigin())
        {
            var rectangle = new PltPlotRectangle(plotProperties, _point);
            rectangle.SetFillMode(PltFillMode.By1);
            result = rectangle;

            // The object added to the scale settings is a separate instance, and the By1 fill mode
            // is set only on the returned rectangle.
            plotProperties.GetScaleSettings().Add(new PltPlotRectangle(plotProperties, _point));
        }
        else
        {
            result = new PltPlotPoint(plotProperties, plotProperties.GetLineProperties().GetOrigin().GetX(), plotProperties.GetLineProperties().GetOrigin().GetY());

            plotProperties.GetScaleSettings().Add(new PltPlotPoint(plotProperties, plotProperties.GetLineProperties().GetOrigin().GetX(), plotProperties.GetLineProperties().GetOrigin().GetY()));
        }

        plotProperties.GetScaleSettings().Resume();
    }

}
