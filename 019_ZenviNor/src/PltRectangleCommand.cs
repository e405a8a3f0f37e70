/*
 * Turns a relative rectangle command into a plot object. Up to two numeric arguments are added to
 * the current pen position to give the opposite corner, and the result is a filled rectangle, or a
 * point when that corner equals the current position. While the scale settings are suspended,
 * nothing is produced. Otherwise they are suspended around adding a second, matching object to
 * them, then resumed.
 */
using ZenviNor.FileFormats.Plt.PltParsers.PltParser.PltPlotItems;
using System;

internal sealed class PltRectangleCommand : KindBase
{
    #region Properties


    internal override OperationCode GetKind() => OperationCode.Rr;

    #endregion

    #region Methods

    internal override void ParseObject(ref ZenviNor.FileFormats.Plt.PltParsers.PltParser.PltPlotProperties plotProps, out ZenviNor.FileFormats.Plt.PltParsers.PltParser.PltPlotItems.PltPlotObject item)
    {
        if (plotProps == null) { throw new ArgumentNullException(ResourceStrings2.GetString(-923462142)); }

        item = null;

        if (plotProps.GetScaleSettings().IsSuspended())
            return;

        int pointCount = 0;
        // y starts at the current Y, so one argument only moves x: current position (10, 20) with
        // argument 5 gives corner (15, 20).
        float x = 0, y = plotProps.GetLineProperties().GetCurrentPosition().GetY();
        Offset2D point;
        foreach (var val in GetObjects())
        {
            pointCount++;
            // Only the first two arguments are checked and used; a non-numeric one is reported
            // through ApplyTitle, and the method returns with item null.
            if (pointCount == 1)
            {
                if (!(val is NumericValue pointx)) { ApplyTitle(String.Format(ResourceStrings2.GetString(-923462771), pointCount, val)); return; }
                x = (float)(pointx.GetValue() + plotProps.GetLineProperties().GetCurrentPosition().GetX());
            }

            if (pointCount == 2)
            {
                if (!(val is NumericValue pointx)) { ApplyTitle(String.Format(ResourceStrings2.GetString(-923462771), pointCount, val)); return; }
                y = (float)(pointx.GetValue() + plotProps.GetLineProperties().GetCurrentPosition().GetY());
            }
        }

        // There should be one or two points.  1 point results in a move, 2 points results in rectangle.
        if (pointCount < 1 || pointCount > 2)
        {
            // Zero arguments or more than two are reported the same way, with item left null.
            ApplyTitle(String.Format(ResourceStrings2.GetString(-923462698), pointCount));
            return;
        }

        // Get the upper right corner to compare
        point = new Offset2D(x, y);
        plotProps.GetScaleSettings().Suspend();
        if (point != plotProps.GetLineProperties().GetCurrentPosition())
        {
            PltPlotRectangle rectangle = new PltPlotRectangle(plotProps, point);
            rectangle.SetFillMode(PltFillMode.Filled);
            item = rectangle;
            // The scale settings get their own new rectangle, which is not set to Filled like the
            // returned one.
            plotProps.GetScaleSettings().Add(new PltPlotRectangle(plotProps, point));
        }
        else
        {
            item = new PltPlotPoint(plotProps, plotProps.GetLineProperties().GetCurrentPosition().GetX(), plotProps.GetLineProperties().GetCurrentPosition().GetY());
            plotProps.GetScaleSettings().Add(new PltPlotPoint(plotProps, plotProps.GetLineProperties().GetCurrentPosition().GetX(), plotProps.GetLineProperties().GetCurrentPosition().GetY()));
        }
        
        plotProps.GetScaleSettings().Resume();
    }

    #endregion
}
