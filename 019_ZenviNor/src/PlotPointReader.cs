/*
 * Handles the pen-up command. It lifts the pen, then reads its operands as x,y pairs and moves
 * both the line's current point and the brush to each pair. A non-numeric operand is reported
 * through ApplyTitle with its position and value, and processing stops there.
 */
using System;
using System.Text;

internal sealed class PlotPointReader : KindBase
{
    internal override OperationCode GetKind()
    {
        return OperationCode.Pu;
    }
    internal override void ParseObject(ref global::ZenviNor.FileFormats.Plt.PltParsers.PltParser.PltPlotProperties a, out global::ZenviNor.FileFormats.Plt.PltParsers.PltParser.PltPlotItems.PltPlotObject b)
    {
        if (a == null)
        {
            throw new global::System.ArgumentNullException(ResourceStrings2.GetString(-923462071));
        }

        a.GetLineProperties().SetPenDown(false);
        b = null;
        float c = default;
        // d holds the position within the current pair, 1 for x and 2 for y. It resets to 0 after
        // each pair, so operands 10, 20, 30, 40 move to (10,20) and then (30,40).
        int d = 0;
        foreach (CacheDescriptorBase e in GetObjects())
        {
            d++;
            if (d == 1)
            {
                var f = e as NumericValue;
                if (f == null)
                {
                    // The reported index is the position within the pair, not within the whole
                    // operand list. Points moved before this operand stay applied.
                    ApplyTitle(global::System.String.Format(ResourceStrings2.GetString(-923462771), d, (global::System.Object)e));
                    return;
                }

                c = (float)f.GetValue();
            }

            if (d == 2)
            {
                var f = e as NumericValue;
                if (f == null)
                {
                    ApplyTitle(global::System.String.Format(ResourceStrings2.GetString(-923462771), d, (global::System.Object)e));
                    return;
                }

                float g = (float)f.GetValue();
                a.GetLineProperties().SetCurrentPoint(new Offset2D(c, g));
                a.GetBrushSettings().MoveTo(new Offset2D(c, g));
                // A trailing unpaired x value is read but never applied.
                d = 0;
            }
        }

    }
}
