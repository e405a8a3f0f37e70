/*
 * Parses the At command's numeric parameters into a point, a line or an arc, and advances the
 * current pen position. Up to five leading numbers are read as x1, y1, x2, y2 and an optional
 * sweep. Fewer than four reports a formatted message through ApplyTitle and produces nothing.
 * Results go to the scale settings' buffer while it is buffering, and otherwise out through
 * result.
 */
using System;
using ZenviNor.FileFormats.Plt.PltParsers.PltParser;
using ZenviNor.FileFormats.Plt.PltParsers.PltParser.PltPlotItems;

/// <summary>
/// Plot command that draws a point, a line or an arc through up to five numeric parameters.
/// </summary>
internal sealed class PltPlotCommand5 : KindBase
{
    internal override OperationCode GetKind()
    {
        return OperationCode.At;
    }

    internal override void ParseObject(ref PltPlotProperties properties, out PltPlotObject result)
    {
        if (properties == null)
        {
            throw new ArgumentNullException(ResourceStrings2.GetString(-923462896));
        }

        result = null;
        float x1 = 0f;
        float y1 = 0f;
        float x2 = 0f;
        float y2 = 0f;
        double sweep = 0d;
        // Counts parameters seen, not values stored, and selects which variable each number fills.
        int count = 0;

        foreach (CacheDescriptorBase item in this.GetObjects())
        {
            count++;
            if (count > 5)
            {
                // Parameters past the fifth still raise the count without being checked, so six
                // numbers give count 6, which ends in the message branch unless a point or line is
                // found.
                continue;
            }

            // The first non-numeric parameter stops reading and is taken off the count, so "1 2 3
            // X" gives count 3.
            NumericValue value = item as NumericValue;
            if (value == null)
            {
                count--;
                break;
            }

            switch (count)
            {
                case 1:
                    x1 = (float)value.GetValue();
                    break;
                case 2:
                    y1 = (float)value.GetValue();
                    break;
                case 3:
                    x2 = (float)value.GetValue();
                    break;
                case 4:
                    y2 = (float)value.GetValue();
                    break;
                case 5:
                    sweep = value.GetValue();
                    break;
            }
        }

        // The message is formatted with the count reached, so "1 2 X" reports 2.
        if (count < 4)
        {
            this.ApplyTitle(string.Format(ResourceStrings2.GetString(-923462698), count));
            return;
        }

        Offset2D current = properties.GetLineProperties().GetCurrentPoint();
        Offset2D end = new Offset2D(x2, y2);

        // When current, middle and end are all one position a single point is made, and the pen
        // position is not moved because it already lies there.
        if (current == new Offset2D(x1, y1) && current == end)
        {
            PltPlotPoint point = new PltPlotPoint(properties, x2, y2);
            if (properties.GetScaleSettings().IsBuffering())
            {
                properties.GetScaleSettings().AddBufferedObject(point);
                return;
            }

            result = point;
            return;
        }

        if (current != end)
        {
            // Gives the y of the straight line from current to end at x = x1. With current (0,0),
            // end (4,4) and x1 = 2, it gives 2, so y1 = 2 makes a line. When x2 equals current x,
            // the division gives an infinity or NaN, so the test fails and an arc is made.
            float projectedY = (x1 - current.GetX()) * (y2 - current.GetY()) / (x2 - current.GetX()) + current.GetY();
            // Exact equality, so a middle point off the line by any rounding amount leads to an
            // arc.
            if (((double)projectedY).Equals((double)y1))
            {
                double startDistance = Math.Sqrt(Math.Pow(current.GetX() - x1, 2d) + Math.Pow(current.GetY() - y1, 2d));
                double endDistance = Math.Sqrt(Math.Pow(current.GetX() - x2, 2d) + Math.Pow(current.GetY() - y2, 2d));
                // The line runs from current to end; (x1, y1) only sets the last flag, true when
                // current is farther from (x1, y1) than end is.
                PltPlotLine line = new PltPlotLine(properties, current, end, startDistance > endDistance);
                // The line's end becomes both the new pen position and the brush position, so the
                // next command starts there.
                properties.GetLineProperties().SetCurrentPoint(line.GetEndPoint());
                properties.GetBrushSettings().UpdatePosition(line.GetEndPoint());
                if (properties.GetScaleSettings().IsBuffering())
                {
                    properties.GetScaleSettings().AddBufferedObject(line);
                    return;
                }

                result = line;
                return;
            }
        }

        PltPlotArc arc;
        // Four numbers give an arc with no sweep and five give one with the sweep; any larger
        // count falls to the message.
        if (count == 4)
        {
            arc = new PltPlotArc(properties, new Offset2D(x1, y1), end);
        }
        else if (count == 5)
        {
            arc = new PltPlotArc(properties, new Offset2D(x1, y1), end, sweep);
        }
        else
        {
            this.ApplyTitle(string.Format(ResourceStrings2.GetString(-923462698), count));
            return;
        }

        // As with lines, the arc's end point becomes the current and brush position before
        // buffering or returning.
        properties.GetLineProperties().SetCurrentPoint(arc.GetEndPoint());
        properties.GetBrushSettings().UpdatePosition(arc.GetEndPoint());
        if (properties.GetScaleSettings().IsBuffering())
        {
            properties.GetScaleSettings().AddBufferedObject(arc);
            return;
        }

        result = arc;
    }
}
