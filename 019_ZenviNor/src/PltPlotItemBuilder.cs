/*
 * Parses an item with operation code Rt from numeric operands, which are offsets from the current
 * pen point, and turns them into a point, a line or an arc. When both given points equal the
 * current point, the result is a point. When the first point lies on the line from the current
 * point to the second point, the result is a line; otherwise it is an arc. A line or an arc moves
 * the current point and the brush to its end. While the scale settings are collecting, the result
 * goes to them; otherwise it is returned through plotObject. With too few items, only a message
 * with the count is applied.
 */
using System;
using ZenviNor.FileFormats.Plt.PltParsers.PltParser;
using ZenviNor.FileFormats.Plt.PltParsers.PltParser.PltPlotItems;

internal sealed class PltPlotItemBuilder : KindBase
{
    internal override OperationCode GetKind()
    {
        return OperationCode.Rt;
    }

    /// <summary>
    /// Reads up to five numbers: two points given relative to the current pen position, then an
    /// optional angle. The first non-number stops reading; as the fourth or fifth item it is not
    /// counted.
    /// </summary>
    internal override void ParseObject(ref PltPlotProperties properties, out PltPlotObject plotObject)
    {
        if (properties == null)
        {
            throw new ArgumentNullException(ResourceStrings2.GetString(-923462121));
        }

        // plotObject stays null on every path that applies a message or hands the result to the
        // scale settings.
        plotObject = null;

        float firstX = 0f;
        float firstY = 0f;
        float secondX = 0f;
        float secondY = 0f;
        double angle = 0d;
        int count = 0;

        // Items past the fifth keep raising count without being read. For example, six items skip
        // the arc and report 6, though the point and line checks still run first.
        foreach (CacheDescriptorBase item in GetObjects())
        {
            count++;
            var number = item as NumericValue;

            if (count == 1)
            {
                if (number == null)
                {
                    break;
                }

                firstX = (float)(number.GetValue() + properties.GetLineProperties().GetCurrentPoint().GetX());
            }

            if (count == 2)
            {
                if (number == null)
                {
                    break;
                }

                firstY = (float)(number.GetValue() + properties.GetLineProperties().GetCurrentPoint().GetY());
            }

            if (count == 3)
            {
                if (number == null)
                {
                    break;
                }

                secondX = (float)(number.GetValue() + properties.GetLineProperties().GetCurrentPoint().GetX());
            }

            if (count == 4)
            {
                if (number == null)
                {
                    // For example, three numbers followed by a word give count 4, which is lowered
                    // to 3, so the check below reports 3 and builds no shape.
                    count--;
                    break;
                }

                secondY = (float)(number.GetValue() + properties.GetLineProperties().GetCurrentPoint().GetY());
            }

            if (count == 5)
            {
                if (number == null)
                {
                    count--;
                    break;
                }

                angle = number.GetValue();
            }
        }

        // A non-number as the second or third item is still counted: one number followed by a word
        // reports 2.
        if (count < 4)
        {
            ApplyTitle(string.Format(ResourceStrings2.GetString(-923462698), count));
            return;
        }

        var first = new Offset2D(firstX, firstY);
        var second = new Offset2D(secondX, secondY);

        // When both points equal the current point, a point is placed at the second point and the
        // current point does not move.
        if (properties.GetLineProperties().GetCurrentPoint() == first
            && properties.GetLineProperties().GetCurrentPoint() == second)
        {
            var point = new PltPlotPoint(properties, secondX, secondY);
            if (properties.GetScaleSettings().IsCollecting())
            {
                properties.GetScaleSettings().AddPlotObject(point);
                return;
            }

            plotObject = point;
            return;
        }

        // If only the second point equals the current point, the line test is skipped and an arc
        // is built.
        if (properties.GetLineProperties().GetCurrentPoint() != second)
        {
            Offset2D current = properties.GetLineProperties().GetCurrentPoint();
            // projectedY is the y of the line from the current point through the second point,
            // taken at firstX. Example: current (0,0), second (4,4), first (2,2) gives 2*4/4+0 =
            // 2, which equals firstY, so the result is a line. When secondX equals the current x,
            // the division gives infinity or NaN, which never equals a finite firstY, so an arc is
            // built.
            float projectedY = (firstX - current.GetX()) * (secondY - current.GetY()) / (secondX - current.GetX()) + current.GetY();

            // The comparison is exact, so a first point that is off the line only by rounding goes
            // to the arc path.
            if (projectedY.Equals(firstY))
            {
                double distanceToFirst = Math.Sqrt(
                    Math.Pow((double)(current.GetX() - firstX), 2d) + Math.Pow((double)(current.GetY() - firstY), 2d));
                double distanceToSecond = Math.Sqrt(
                    Math.Pow((double)(current.GetX() - secondX), 2d) + Math.Pow((double)(current.GetY() - secondY), 2d));
                // Example: current (0,0), first (6,6), second (4,4) gives 8.49 > 5.66, so the line
                // is reversed; it still runs from the current point to the second point.
                bool isReversed = distanceToFirst > distanceToSecond;

                var line = new PltPlotLine(properties, properties.GetLineProperties().GetCurrentPoint(), second, isReversed);
                // The current point and the brush both move to the line's end, so the next
                // relative item starts from there.
                properties.GetLineProperties().SetCurrentPoint(line.GetEndPoint());
                properties.GetBrushSettings().MoveTo(line.GetEndPoint());

                if (properties.GetScaleSettings().IsCollecting())
                {
                    properties.GetScaleSettings().AddPlotObject(line);
                    return;
                }

                plotObject = line;
                return;
            }
        }

        PltPlotArc arc;
        // count is at least 4 here: 4 gives an arc without an angle and 5 uses the angle. Four
        // numbers followed by a word give 5, which is lowered to 4.
        if (count == 4)
        {
            arc = new PltPlotArc(properties, first, second);
        }
        else if (count == 5)
        {
            arc = new PltPlotArc(properties, first, second, angle);
        }
        else
        {
            ApplyTitle(string.Format(ResourceStrings2.GetString(-923462698), count));
            return;
        }

        properties.GetLineProperties().SetCurrentPoint(arc.GetEndPoint());
        properties.GetBrushSettings().MoveTo(arc.GetEndPoint());

        if (properties.GetScaleSettings().IsCollecting())
        {
            properties.GetScaleSettings().AddPlotObject(arc);
            return;
        }

        plotObject = arc;
    }
}
