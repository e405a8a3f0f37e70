/*
 * Handles the Sc plotter command by reading its numeric arguments into the point scaling of the
 * shared plot properties, and it never produces a plot object. A locked scale makes the command do
 * nothing. With no arguments the scale type is reset to −1. Bad arguments are reported through
 * ApplyTitle instead of being thrown, and the scaling stays unchanged.
 */
using ZenviNor.FileFormats.Plt.PltParsers.PltParser;
using ZenviNor.FileFormats.Plt.PltParsers.PltParser.PltPlotItems;
using System;

internal sealed class LineTypeCommand : KindBase
{
    internal override OperationCode GetKind() => OperationCode.Sc;

    internal override void ParseObject(
    ref PltPlotProperties properties,
    out PltPlotObject plotObject)
    {
        // Only a null properties reference throws; every other outcome returns with plotObject set
        // to null.
        if (properties == null)
            throw new ArgumentNullException(ResourceStrings2.GetString(-923461663));
        plotObject = (PltPlotObject) null;
        if (properties.GetScaleSettings().IsLocked())
            return;
        // A command without arguments resets only the scale type and does not call SetScale, so
        // existing bounds stay in place.
        if (this.GetObjectCount() == 0)
        {
            properties.GetPointSettings().GetScaling().SetScaleType(-1);
            return;
        }
        double val1 = double.NaN;
        double val2 = double.NaN;
        double x = double.NaN;
        double y = double.NaN;
        int val3_1 = 0;
        double val3_2 = double.NaN;
        double val3_3 = double.NaN;
        int num = 0;
        // Arguments are taken by position: 1 to 4 fill val1, val2, x and y, 5 the scale type, and
        // 6 and 7 two extra values. If any of the first seven is not a NumericValue, parsing stops
        // with a message that names its position and the item. Items past the seventh are only
        // counted.
        foreach (CacheDescriptorBase item in this.GetObjects())
        {
            ++num;
            if (num == 1)
            {
                NumericValue numericValue = item as NumericValue;
                if (numericValue == null)
                {
                    this.ApplyTitle(string.Format(ResourceStrings2.GetString(-923462771), (object) num, (object) item));
                    return;
                }
                val1 = numericValue.GetValue();
            }
            if (num == 2)
            {
                NumericValue numericValue = item as NumericValue;
                if (numericValue == null)
                {
                    this.ApplyTitle(string.Format(ResourceStrings2.GetString(-923462771), (object) num, (object) item));
                    return;
                }
                val2 = numericValue.GetValue();
            }
            if (num == 3)
            {
                NumericValue numericValue = item as NumericValue;
                if (numericValue == null)
                {
                    this.ApplyTitle(string.Format(ResourceStrings2.GetString(-923462771), (object) num, (object) item));
                    return;
                }
                x = numericValue.GetValue();
            }
            if (num == 4)
            {
                NumericValue numericValue = item as NumericValue;
                if (numericValue == null)
                {
                    this.ApplyTitle(string.Format(ResourceStrings2.GetString(-923462771), (object) num, (object) item));
                    return;
                }
                y = numericValue.GetValue();
            }
            if (num == 5)
            {
                NumericValue numericValue = item as NumericValue;
                if (numericValue == null)
                {
                    this.ApplyTitle(string.Format(ResourceStrings2.GetString(-923462771), (object) num, (object) item));
                    return;
                }
                // The fifth value is truncated to int, so 1.9 becomes type 1.
                val3_1 = (int) numericValue.GetValue();
            }
            if (num == 6)
            {
                NumericValue numericValue = item as NumericValue;
                if (numericValue == null)
                {
                    this.ApplyTitle(string.Format(ResourceStrings2.GetString(-923462771), (object) num, (object) item));
                    return;
                }
                val3_2 = numericValue.GetValue();
            }
            if (num == 7)
            {
                NumericValue numericValue = item as NumericValue;
                if (numericValue == null)
                {
                    this.ApplyTitle(string.Format(ResourceStrings2.GetString(-923462771), (object) num, (object) item));
                    return;
                }
                val3_3 = numericValue.GetValue();
            }
        }
        // Counts of 1 to 3, exactly 6, or more than 7 are rejected with a message about the count
        // before any setting changes, so the values read so far are discarded.
        if (num < 4 || num == 6 || num > 7)
        {
            this.ApplyTitle(string.Format(ResourceStrings2.GetString(-923462698), (object) num));
            return;
        }
        // Of the accepted counts, only seven arguments reach this line; the type comes from the
        // fifth, and SetScale below gets the sixth and seventh as a two-element array.
        if (num > 5)
            properties.GetPointSettings().GetScaling().SetScaleType(val3_1);
        // Four arguments force type 0 and pass an empty extra array.
        if (num == 4)
        {
            properties.GetPointSettings().GetScaling().SetScaleType(0);
            properties.GetPointSettings().GetScaling().SetScale(val1, val2, x, y, Array.Empty<double>());
        }
        if (num == 7)
            properties.GetPointSettings().GetScaling().SetScale(val1, val2, x, y, new double[2] { val3_2, val3_3 });
    }
}
