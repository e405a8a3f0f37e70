/*
 * Turns an arc plot command into a PltPlotArc. The first two numeric arguments are offsets added
 * to the current pen point, the third is an angle, and an optional fourth is a chord tolerance.
 * The arc's end point becomes both the new current point and the brush position. If the scale
 * settings are collecting, the arc goes to the collector and plotObject stays null; otherwise the
 * arc is returned as plotObject.
 */
using System;
using ZenviNor.FileFormats.Plt.PltParsers.PltParser;
using ZenviNor.FileFormats.Plt.PltParsers.PltParser.PltPlotItems;

internal sealed class ArcParser : KindBase
{
    internal override OperationCode GetKind()
    {
        return OperationCode.Ar;
    }

    internal override void ParseObject(ref PltPlotProperties plotProperties, out PltPlotObject plotObject)
    {
        if (plotProperties == null)
        {
            throw new ArgumentNullException(ResourceStrings2.GetString(-923462901));
        }

        plotObject = null;
        // Counts the arguments taken so far. When the third or fourth item is not numeric, the
        // count is stepped back, so count ends as the number of usable values. Example: items (10,
        // 5, 90) with current point (2, 3) give x = 12, y = 8, angle 90 and count 3.
        int count = 0;
        PltPlotArc arc;
        float x = 0f;
        float y = 0f;
        double angle = 0d;
        double chordTolerance = 0d;
        foreach (CacheDescriptorBase item in GetObjects())
        {
            count++;
            if (count == 1)
            {
                NumericValue value = (object)item as NumericValue;
                if (value == null)
                {
                    break;
                }
                x = (float)(value.GetValue() + plotProperties.GetLineProperties().GetCurrentPoint().GetX());
            }
            if (count == 2)
            {
                NumericValue value = (object)item as NumericValue;
                if (value == null)
                {
                    break;
                }
                y = (float)(value.GetValue() + plotProperties.GetLineProperties().GetCurrentPoint().GetY());
            }
            if (count == 3)
            {
                NumericValue value = (object)item as NumericValue;
                if (value == null)
                {
                    count--;
                    break;
                }
                angle = value.GetValue();
            }
            if (count == 4)
            {
                NumericValue value = (object)item as NumericValue;
                if (value == null)
                {
                    count--;
                    break;
                }
                chordTolerance = value.GetValue();
            }
        }

        // Exactly three values give an arc with no tolerance. A non-numeric fourth item also ends
        // up here, because of the decrement. Any other count reports it through ApplyTitle and
        // leaves plotObject null: a missing x or y, a non-numeric third item (count falls to 2),
        // or more than four items (count reaches 5 or more).
        if (count == 3)
        {
            arc = new PltPlotArc(plotProperties, new Offset2D(x, y), angle);
        }
        else if (count == 4)
        {
            arc = new PltPlotArc(plotProperties, new Offset2D(x, y), angle, chordTolerance);
        }
        else
        {
            ApplyTitle(string.Format(ResourceStrings2.GetString(-923462698), count));
            return;
        }

        // The next relative command starts from the arc's end.
        plotProperties.GetLineProperties().SetCurrentPoint(arc.GetEndPoint());
        plotProperties.GetBrushSettings().UpdatePosition(arc.GetEndPoint());
        if (plotProperties.GetScaleSettings().IsCollecting())
        {
            plotProperties.GetScaleSettings().Collect(arc);
            return;
        }

        plotObject = arc;
    }
}
