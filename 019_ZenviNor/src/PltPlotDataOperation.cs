/*
 * Handles the Dl operation by reading its operands as integers and handing them, together with the
 * brush settings, to a call on those brush settings.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using PltPlotProperties = ZenviNor.FileFormats.Plt.PltParsers.PltParser.PltPlotProperties;
using PltPlotObject = ZenviNor.FileFormats.Plt.PltParsers.PltParser.PltPlotItems.PltPlotObject;

internal sealed class PltPlotDataOperation : KindBase
{
    [SpecialName]
    internal override OperationCode GetKind()
    {
        return OperationCode.Dl;
    }

    internal override void ParseObject(ref PltPlotProperties plotProperties, out PltPlotObject plotObject)
    {
        if (plotProperties == null)
        {
            throw new ArgumentNullException(ResourceStrings2.GetString(-923462545));
        }
        // The output object is always null; results go only into the brush settings.
        plotObject = null;
        if (plotProperties.GetScaleSettings().edrt())
        {
            return;
        }
        List<int> valueList = new List<int>();
        int index = 0;
        // The position is 1-based. The first non-numeric operand is reported through ApplyTitle,
        // for example position 2 for operands (3, x), and nothing is passed on.
        foreach (CacheDescriptorBase item in this.GetObjects())
        {
            ++index;
            if (!(item is NumericValue value))
            {
                this.ApplyTitle(string.Format(ResourceStrings2.GetString(-923462771), index, item));
                return;
            }
            valueList.Add((int) value.GetValue());
        }
        plotProperties.GetBrushSettings().dgof().eqqd(plotProperties.GetBrushSettings(), valueList.ToArray());
    }
}
