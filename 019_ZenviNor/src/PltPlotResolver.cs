/*
 * Turns parsed plot properties into one plot object. With no scale-setting entries the result
 * stays null; with exactly one it is that entry; with more, a PltPlotCombo wraps the whole
 * property set. When GetObjectCount is positive, a title containing that count is applied first.
 */
using System;
using System.Collections.Generic;

using ZenviNor.FileFormats.Plt.PltParsers.PltParser;
using ZenviNor.FileFormats.Plt.PltParsers.PltParser.PltPlotItems;

internal sealed class PltPlotResolver : KindBase
{
    [System.Runtime.CompilerServices.SpecialName]
    internal override OperationCode GetKind()
    {
        return OperationCode.Ep;
    }

    internal override void ParseObject(ref PltPlotProperties data, out PltPlotObject plot)
    {
        if (data == null)
        {
            // A null property set throws here, before plot is assigned.
            throw new ArgumentNullException(ResourceStrings2.GetString(-923462573));
        }

        plot = null;
        if (GetObjectCount() > 0)
        {
            ApplyTitle(string.Format(ResourceStrings2.GetString(-923462698), (object)GetObjectCount()));
        }

        if (data.GetScaleSettings().IsEmpty())
        {
            return;
        }

        if (data.GetScaleSettings().GetCount() < 1)
        {
            return;
        }

        if (data.GetScaleSettings().GetCount() == 1)
        {
            IEnumerator<PltPlotObject> enumerator = data.GetScaleSettings().GetItems().GetEnumerator();
            enumerator.MoveNext();
            plot = enumerator.Current;
        }
        else
        {
            plot = new PltPlotCombo(data);
        }
    }
}
