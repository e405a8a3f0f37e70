/*
 * Sets the line width from exactly one numeric operand, unless scale settings are disabled. With
 * no operands the width becomes 0.3. A non-numeric first operand or more than one operand is
 * reported through ApplyTitle and leaves the width unchanged.
 */
using PltPlotObject = ZenviNor.FileFormats.Plt.PltParsers.PltParser.PltPlotItems.PltPlotObject;
using PltPlotProperties = ZenviNor.FileFormats.Plt.PltParsers.PltParser.PltPlotProperties;

internal sealed class PltLineWidthCommand : KindBase
{
    internal override OperationCode GetKind()
    {
        return OperationCode.Pt;
    }

    internal override void ParseObject(ref PltPlotProperties properties, out PltPlotObject plotObject)
    {
        if (properties == null)
        {
            throw new System.ArgumentNullException(ResourceStrings2.GetString(-923462076));
        }

        plotObject = null;
        if (properties.GetScaleSettings().IsDisabled())
        {
            return;
        }

        if (GetObjectCount() == 0)
        {
            properties.GetLineProperties().SetWidth(0.3);
            return;
        }

        double width = 0d;
        int count = 0;
        // Counts every operand but reads only the first; a non-numeric first operand stops at
        // once.
        foreach (CacheDescriptorBase item in GetObjects())
        {
            count++;
            if (count == 1)
            {
                NumericValue numeric = (object)item as NumericValue;
                if (numeric == null)
                {
                    ApplyTitle(string.Format(ResourceStrings2.GetString(-923462771), count, item));
                    return;
                }

                width = numeric.GetValue();
            }
        }

        // For example, operand 0.5 sets width 0.5, while operands 0.5 and 1 give count 2 and a
        // message.
        if (count == 1)
        {
            properties.GetLineProperties().SetWidth(width);
            return;
        }

        ApplyTitle(string.Format(ResourceStrings2.GetString(-923462698), count));
    }
}
