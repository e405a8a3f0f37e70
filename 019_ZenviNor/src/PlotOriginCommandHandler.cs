/*
 * Handles the Cp plot command, which moves the pen position by a number of character cells, and
 * ignores it in polygon mode. With no arguments it moves by (0, -1), and with exactly two numeric
 * arguments it moves by (x, y). Any other argument count, or a non-numeric argument, is reported
 * through ApplyTitle and no move is made.
 */
using System;
using ZenviNor.FileFormats.Plt.PltParsers.PltParser;
using ZenviNor.FileFormats.Plt.PltParsers.PltParser.PltPlotItems;

internal sealed class PlotOriginCommandHandler : KindBase
{
    internal override OperationCode GetKind()
    {
        return OperationCode.Cp;
    }

    internal override void ParseObject(ref PltPlotProperties properties, out PltPlotObject obj)
    {
        if (properties == null)
        {
            throw new ArgumentNullException(ResourceStrings2.GetString(-923462474));
        }
        obj = null;
        if (properties.GetScaleSettings().IsPolygonMode())
        {
            return;
        }
        if (GetObjectCount() == 0)
        {
            properties.GetBrushSettings().MoveByCharacters(new Dimensions6(0.0, -1.0));
            return;
        }
        int num = 0;
        // The NaN starting values are never used, because a move requires both values to have been
        // read.
        double x = double.NaN;
        double y = double.NaN;
        // Arguments past the second are counted but not read, so their count still reaches the
        // check below.
        foreach (CacheDescriptorBase pltChipBase in GetObjects())
        {
            num++;
            if (num == 1)
            {
                NumericValue value;
                if ((value = pltChipBase as NumericValue) == null)
                {
                    ApplyTitle(string.Format(ResourceStrings2.GetString(-923462771), num, pltChipBase));
                    return;
                }
                x = (double)value.GetValue();
            }
            if (num == 2)
            {
                NumericValue value2;
                if ((value2 = pltChipBase as NumericValue) == null)
                {
                    ApplyTitle(string.Format(ResourceStrings2.GetString(-923462771), num, pltChipBase));
                    return;
                }
                y = (double)value2.GetValue();
            }
        }
        // For example, one argument leaves num at 1 and three leave it at 3. Both cases report
        // that count instead of moving.
        if (num == 2)
        {
            properties.GetBrushSettings().MoveByCharacters(new Dimensions6(x, y));
        }
        else
        {
            ApplyTitle(string.Format(ResourceStrings2.GetString(-923462698), num));
        }
    }
}
