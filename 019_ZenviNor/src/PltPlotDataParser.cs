/*
 * Reads the operands of an La operation as (kind, value) number pairs and applies each pair to the
 * text settings in the plot properties. Locked scale settings stop all processing. An operation
 * with no operands resets the text settings to a new default. Operands that are not numbers,
 * rejected pairs and a missing final value are reported through ApplyTitle, and plotObject is left
 * null.
 */
using System;
using ZenviNor.FileFormats.Plt.PltParsers.PltParser;
using ZenviNor.FileFormats.Plt.PltParsers.PltParser.PltPlotItems;

internal sealed class PltPlotDataParser : KindBase
{
    internal override OperationCode GetKind()
    {
        return OperationCode.La;
    }

    internal override void ParseObject(ref PltPlotProperties properties, out PltPlotObject plotObject)
    {
        if (properties == null)
        {
            throw new ArgumentNullException(ResourceStrings2.GetString(-923462236));
        }

        plotObject = null;
        if (properties.GetScaleSettings().IsLocked())
        {
            return;
        }

        if (this.GetObjectCount() == 0)
        {
            properties.SetTextSettings(new RenderOptions7());
            return;
        }

        int kind = 0;
        int index = 0;
        foreach (object item in this.GetObjects())
        {
            // index tracks the position within the current pair. With operands 1, 2.5, 3, 4 it
            // runs 1, 2, then resets to 0 and runs 1, 2 again.
            index++;
            if (index == 1)
            {
                var kindValue = item as NumericValue;
                if (kindValue == null)
                {
                    this.ApplyTitle(string.Format(ResourceStrings2.GetString(-923462771), index, item));
                    return;
                }

                // The cast truncates toward zero, so a kind of 2.9 is applied as 2.
                kind = (int)kindValue.GetValue();
            }

            if (index == 2)
            {
                var numericValue = item as NumericValue;
                if (numericValue == null)
                {
                    this.ApplyTitle(string.Format(ResourceStrings2.GetString(-923462771), index, item));
                    return;
                }

                double value = numericValue.GetValue();
                if (properties.GetTextSettings().TryApply(kind, value))
                {
                    index = 0;
                }
                else
                {
                    this.ApplyTitle(string.Format(ResourceStrings2.GetString(-923462231), kind, value));
                }
            }
        }

        // An odd operand count ends with index 1. For example, three operands leave the last kind
        // without a value.
        if (index == 1)
        {
            this.ApplyTitle(string.Format(ResourceStrings2.GetString(-923462698), index));
        }
    }
}
