/*
 * Parses a Bezier plot command by reading its numeric arguments in groups of six, two control
 * points and an end point, and turning each group into one curve within a single PltPlotBezier.
 * The end point of every curve is appended to the line properties and becomes the new pen
 * position. Problems are reported through ApplyTitle and leave obj null. In polygon mode the
 * finished Bezier goes to the scale settings' item list, and otherwise it is returned through obj.
 */
using System;
using ZenviNor.FileFormats.Plt.PltParsers.PltParser;
using ZenviNor.FileFormats.Plt.PltParsers.PltParser.PltPlotItems;

internal sealed class BezierCommandHandler : KindBase
{
    internal override OperationCode GetKind()
    {
        return OperationCode.Bz;
    }

    internal override void ParseObject(ref PltPlotProperties properties, out PltPlotObject obj)
    {
        if (properties == null)
        {
            throw new ArgumentNullException(ResourceStrings2.GetString(-923462441));
        }
        obj = null;
        // A Bezier command with no arguments is reported and produces nothing.
        if (GetObjectCount() == 0)
        {
            ApplyTitle(ResourceStrings2.GetString(-923462401));
            return;
        }
        // num is the position within the current six-value group and is reset to 0 after each
        // complete curve. The six floats hold that group's coordinates in the order x, y, x2, y2,
        // x3, y3.
        int num = 0;
        float x = 0f;
        float y = 0f;
        float x2 = 0f;
        float y2 = 0f;
        float x3 = 0f;
        float y3 = 0f;
        PltPlotBezier pltPlotBezier = null;
        // Any non-numeric argument stops parsing at once, and curves already built in this call
        // are dropped because obj stays null.
        foreach (CacheDescriptorBase item in GetObjects())
        {
            num++;
            if (num == 1)
            {
                NumericValue value;
                if ((value = item as NumericValue) == null)
                {
                    ApplyTitle(string.Format(ResourceStrings2.GetString(-923462771), num, item));
                    return;
                }
                x = (float)value.GetValue();
            }
            if (num == 2)
            {
                NumericValue value2;
                if ((value2 = item as NumericValue) == null)
                {
                    ApplyTitle(string.Format(ResourceStrings2.GetString(-923462771), num, item));
                    return;
                }
                y = (float)value2.GetValue();
            }
            if (num == 3)
            {
                NumericValue value3;
                if ((value3 = item as NumericValue) == null)
                {
                    ApplyTitle(string.Format(ResourceStrings2.GetString(-923462771), num, item));
                    return;
                }
                x2 = (float)value3.GetValue();
            }
            if (num == 4)
            {
                NumericValue value4;
                if ((value4 = item as NumericValue) == null)
                {
                    ApplyTitle(string.Format(ResourceStrings2.GetString(-923462771), num, item));
                    return;
                }
                y2 = (float)value4.GetValue();
            }
            if (num == 5)
            {
                NumericValue value5;
                if ((value5 = item as NumericValue) == null)
                {
                    ApplyTitle(string.Format(ResourceStrings2.GetString(-923462771), num, item));
                    return;
                }
                x3 = (float)value5.GetValue();
            }
            if (num == 6)
            {
                NumericValue value6;
                if ((value6 = item as NumericValue) == null)
                {
                    ApplyTitle(string.Format(ResourceStrings2.GetString(-923462771), num, item));
                    return;
                }
                y3 = (float)value6.GetValue();
                // The three points are passed in argument order; only the third one updates the
                // line points and the pen position below.
                PltPlotBezierCurve pbcurve = new PltPlotBezierCurve(properties, new Offset2D(x, y), new Offset2D(x2, y2), new Offset2D(x3, y3));
                properties.GetLineProperties().AddPoint(new Offset2D(x3, y3));
                properties.GetBrushSettings().SetPenPosition(new Offset2D(x3, y3));
                // Resetting num starts the next group, so 12 arguments yield two curves held in
                // one PltPlotBezier.
                num = 0;
                if (pltPlotBezier == null)
                {
                    pltPlotBezier = new PltPlotBezier(pbcurve);
                }
                else
                {
                    pltPlotBezier.AddCurve(pbcurve);
                }
            }
        }
        // Arguments that do not complete a group are an error. With 8 arguments one curve is
        // built, num ends at 2, the count 2 is reported and no object is produced.
        if (num != 0)
        {
            ApplyTitle(string.Format(ResourceStrings2.GetString(-923462698), num));
            return;
        }
        // This check runs only after every group is complete, so a partial Bezier never reaches
        // the polygon item list.
        if (properties.GetScaleSettings().IsPolygonMode())
        {
            properties.GetScaleSettings().AddItem(pltPlotBezier);
        }
        else
        {
            obj = pltPlotBezier;
        }
    }
}
