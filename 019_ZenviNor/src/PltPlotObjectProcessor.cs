/*
 * Handles a PLT parameter command of kind Si. Unless edrt on the scale settings returns true, it
 * sets the brush settings through dgoc: null when there are no parameters, or a DoublePoint from
 * exactly two numeric parameters. A non-numeric first or second parameter, or a count other than
 * two, is reported through ApplyTitle instead, and the brush is left unchanged. preProcObject is
 * always null on return.
 */
using System;
using ZenviNor.FileFormats.Plt.PltParsers.PltParser;
using ZenviNor.FileFormats.Plt.PltParsers.PltParser.PltPlotItems;

internal sealed class PltPlotObjectProcessor : KindBase
{
    internal override OperationCode GetKind() => OperationCode.Si;

    internal override void ParseObject(
        ref PltPlotProperties plotProps,
        out PltPlotObject preProcObject)
    {
        if (plotProps == null)
            throw new ArgumentNullException(ResourceStrings2.GetString(-923461637));
        // Assigned before the early return so the out parameter is set on every normal exit.
        preProcObject = (PltPlotObject) null;
        if (plotProps.GetScaleSettings().edrt())
            return;
        if (this.GetObjectCount() == 0)
        {
            plotProps.GetBrushSettings().dgoc(null);
        }
        else
        {
            int num = 0;
            double a1 = double.NaN;
            double a2 = double.NaN;
            // The loop keeps counting past two so the total count can be reported; three numeric
            // parameters give num 3 and the count message.
            foreach (CacheDescriptorBase pltCommandParam in this.GetObjects())
            {
                ++num;
                if (num == 1)
                {
                    NumericValue first = pltCommandParam as NumericValue;
                    if (first == null)
                    {
                        // The first non-numeric parameter stops processing, and its position and
                        // value go into the message.
                        this.ApplyTitle(string.Format(ResourceStrings2.GetString(-923462771), (object) num, (object) pltCommandParam));
                        return;
                    }
                    a1 = first.GetValue();
                }
                if (num == 2)
                {
                    NumericValue second = pltCommandParam as NumericValue;
                    if (second == null)
                    {
                        this.ApplyTitle(string.Format(ResourceStrings2.GetString(-923462771), (object) num, (object) pltCommandParam));
                        return;
                    }
                    a2 = second.GetValue();
                }
            }
            if (2 == num)
                plotProps.GetBrushSettings().dgoc(new DoublePoint(a1, a2));
            else
                this.ApplyTitle(string.Format(ResourceStrings2.GetString(-923462698), (object) num));
        }
    }
}
