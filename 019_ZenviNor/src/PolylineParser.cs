/*
 * Parses the Pa plot command, reading its arguments as x,y pairs. Each pair moves both the line
 * and brush positions and, depending on the line state, also produces a line segment or a
 * character object. The produced objects are gathered into one PltPlotCombo, which is either
 * handed to the scale settings through edrz or returned as result, depending on edrt. When no
 * object is produced, result stays null.
 */
using System;
using System.Text;
using ZenviNor;
using ZenviNor.FileFormats.Plt.PltParsers.PltParser;
using ZenviNor.FileFormats.Plt.PltParsers.PltParser.PltPlotItems;

internal sealed class PolylineParser : KindBase
{
    internal override OperationCode GetKind()
    {
        return OperationCode.Pa;
    }

    internal override void ParseObject(ref PltPlotProperties properties, out PltPlotObject result)
    {
        int count;
        float x;
        float y;
        if (properties == null)
        {
            throw new ArgumentNullException(ResourceStrings2.GetString(-923462347));
        }
        result = null;
        x = 0f;
        PltPlotObject pltPlotObject;
        PltPlotCombo pltPlotCombo = null;
        count = 0;
        foreach (CacheDescriptorBase item in GetObjects())
        {
            count++;
            // count restarts at zero after each pair, so it only reads 1 or 2, and an error
            // message gives the position within the pair rather than within the whole list.
            if (count == 1)
            {
                NumericValue xValue = item as NumericValue;
                if (xValue == null)
                {
                    ApplyTitle(string.Format(ResourceStrings2.GetString(-923462771), count, item));
                    return;
                }
                x = (float)xValue.GetValue();
            }
            if (count == 2)
            {
                NumericValue yValue = item as NumericValue;
                if (yValue == null)
                {
                    ApplyTitle(string.Format(ResourceStrings2.GetString(-923462771), count, item));
                    return;
                }
                y = (float)yValue.GetValue();
                // When auak is false, the point only moves the line and brush positions and no
                // object is made.
                if (!properties.GetLineProperties().auak())
                {
                    properties.GetLineProperties().auat(new Offset2D(x, y));
                    properties.GetBrushSettings().dgnw(new Offset2D(x, y));
                }
                else
                {
                    pltPlotObject = null;
                    // When auai holds, the point is a move, and a character is emitted only if
                    // auag is not -1; that value is taken as a single byte and decoded as UTF-8.
                    if (properties.GetLineProperties().auai())
                    {
                        properties.GetLineProperties().auat(new Offset2D(x, y));
                        properties.GetBrushSettings().dgnw(new Offset2D(x, y));
                        if (properties.GetLineProperties().auag() != -1)
                        {
                            pltPlotObject = new PltPlotChars(properties, Encoding.UTF8.GetString(new byte[]
                            {
                                (byte)properties.GetLineProperties().auag()
                            }));
                        }
                    }
                    else
                    {
                        // The segment is built from auas before auat records the new point, so
                        // swapping these calls would change where the segment starts.
                        pltPlotObject = new PltPlotLine(properties, properties.GetLineProperties().auas(), new Offset2D(x, y), false);
                        properties.GetLineProperties().auat(new Offset2D(x, y));
                        properties.GetBrushSettings().dgnw(new Offset2D(x, y));
                    }
                    // The first object creates the combo, and later ones are added to it in
                    // argument order.
                    if (pltPlotObject != null)
                    {
                        if (pltPlotCombo == null)
                        {
                            pltPlotCombo = new PltPlotCombo(properties, pltPlotObject);
                        }
                        else
                        {
                            pltPlotCombo.AddObject(pltPlotObject);
                        }
                    }
                }
                // An odd trailing argument sets x only and is dropped: five arguments yield two
                // points.
                count = 0;
            }
        }
        if (pltPlotCombo == null)
        {
            return;
        }
        // When edrt is true, the combo goes to the scale settings and result stays null.
        if (properties.GetScaleSettings().edrt())
        {
            properties.GetScaleSettings().edrz(pltPlotCombo);
        }
        else
        {
            result = pltPlotCombo;
        }
    }
}
