/*
 * Sets the plot origin from the command's arguments. With none, the origin becomes 0,0; with
 * exactly two numeric arguments, it becomes those two values. Any other shape passes a message
 * with the argument count to ApplyTitle. The method never creates a plot object. It throws on null
 * properties and does nothing when the scale settings are empty.
 */
using System;

internal sealed class PlotPointReader2 : KindBase
{
    internal override OperationCode GetKind()
    {
        return OperationCode.Ac;
    }

    internal override void ParseObject(ref ZenviNor.FileFormats.Plt.PltParsers.PltParser.PltPlotProperties properties, out ZenviNor.FileFormats.Plt.PltParsers.PltParser.PltPlotItems.PltPlotObject plotObject)
    {
        if (properties == null)
        {
            throw new ArgumentNullException(ResourceStrings2.GetString(-923462733));
        }

        // Assigned before the empty-settings check so the out parameter is set on every path that
        // returns.
        plotObject = null;
        if (properties.GetScaleSettings().IsEmpty())
        {
            return;
        }

        float x = 0f;
        float y = 0f;
        int count = 0;
        bool secondIsNumeric = true;
        // Counts every argument but reads only the first two. Breaking on a non-numeric one stops
        // the count at its position: arguments (5, 7, 9) end with count 3, while ("a", 7) stops at
        // count 1.
        foreach (CacheDescriptorBase item in GetObjects())
        {
            count++;
            if (count == 1)
            {
                NumericValue first = item as NumericValue;
                if (first == null)
                {
                    break;
                }

                x = (float)first.GetValue();
            }

            if (count == 2)
            {
                NumericValue second = item as NumericValue;
                if (second == null)
                {
                    secondIsNumeric = false;
                    break;
                }

                y = (float)second.GetValue();
            }
        }

        if (count == 0)
        {
            properties.SetOrigin(new Offset2D(0f, 0f));
            return;
        }
        else if (count == 2 && secondIsNumeric)
        {
            properties.SetOrigin(new Offset2D(x, y));
            return;
        }

        // Reached with one argument, three or more, or a non-numeric one, so count here is never 0,
        // and is 2 only when the second argument is non-numeric.
        ApplyTitle(string.Format(ResourceStrings2.GetString(-923462698), count));
    }
}
