/*
 * Handles the Fp plot instruction. From at most one numeric argument it picks a fill mode and
 * applies it to every polygon in the scale settings. It then returns a PltPlotCombo built from the
 * properties.
 */
using System;
using System.Collections.Generic;
using ZenviNor.FileFormats.Plt.PltParsers.PltParser;
using ZenviNor.FileFormats.Plt.PltParsers.PltParser.PltPlotItems;

internal sealed class PlotComboBuilder : KindBase
{
    [System.Runtime.CompilerServices.SpecialName]
    internal override OperationCode GetKind()
    {
        return OperationCode.Fp;
    }

    internal override void ParseObject(ref PltPlotProperties properties, out PltPlotObject plotObject)
    {
        if (properties == null)
        {
            throw new ArgumentNullException(ResourceStrings2.GetString(-923462639));
        }
        plotObject = null;
        // While polygon mode is active, nothing is produced and plotObject stays null.
        if (properties.GetScaleSettings().IsPolygonModeActive())
        {
            return;
        }
        int num = 0;
        int num2 = 0;
        // Counts every argument but reads only the first, which must be a NumericValue. Otherwise
        // a formatted message goes to ApplyTitle and parsing stops.
        foreach (CacheDescriptorBase item in GetObjects())
        {
            num2++;
            if (num2 == 1)
            {
                NumericValue obj = item as NumericValue;
                if (obj == null)
                {
                    ApplyTitle(string.Format(ResourceStrings2.GetString(-923462771), num2, item));
                    return;
                }
                num = (int)obj.GetValue();
            }
        }
        // More than one argument is turned away the same way, with the count in the message.
        if (num2 > 1)
        {
            ApplyTitle(string.Format(ResourceStrings2.GetString(-923462698), num2));
            return;
        }
        if (properties.GetScaleSettings().GetPolygonCount() < 1)
        {
            return;
        }
        // Even-odd is the default. Only a single argument converting to int 1 selects non-zero
        // winding.
        PltFillMode fillMode = PltFillMode.EvenOdd;
        if (num2 == 1 && num == 1)
        {
            fillMode = PltFillMode.NonZeroWinding;
        }
        IEnumerator<PltPlotObject> enumerator = properties.GetScaleSettings().GetPolygons().GetEnumerator();
        while (enumerator.MoveNext())
        {
            PltPlotObject current = enumerator.Current;
            plotObject = current;
            if (current != null)
            {
                current.SetFillMode(fillMode);
            }
        }
        // Any polygon left in plotObject by the loop is replaced here by a new combo over the
        // properties.
        plotObject = new PltPlotCombo(properties);
    }
}
