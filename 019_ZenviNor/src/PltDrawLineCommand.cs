/*
 * Parses a plot command that sets the scaling points. It does nothing under a fixed scale, and
 * with no parameters it takes the points from the point settings. Two numbers set the first point,
 * while four set both and mark the plot mirrored when the second y lies below the first. Any other
 * count, or a non-numeric parameter, is reported through ApplyTitle. The output object is always
 * null.
 */
using System;
using ZenviNor.FileFormats.Plt.PltParsers.PltParser;
using ZenviNor.FileFormats.Plt.PltParsers.PltParser.PltPlotItems;

internal sealed class PltDrawLineCommand : KindBase
{
    internal override OperationCode GetKind()
    {
        return OperationCode.Ip;
    }
    internal override void ParseObject(ref PltPlotProperties a, out PltPlotObject b)
    {
        if (a == null)
        {
            throw new ArgumentNullException(ResourceStrings2.GetString(-923462203));
        }

        b = null;
        // A fixed scale leaves every setting unchanged.
        if (a.GetScaleSettings().IsFixed())
        {
            return;
        }

        if (GetObjectCount() == 0)
        {
            a.GetPointSettings().GetScalingPoints().SetPoints(a.GetPointSettings());
            return;
        }

        int num = 0;
        float num2 = 0f;
        float num3 = 0f;
        float num4 = 0f;
        float num5 = 0f;
        num = 0;
        // Only the first four parameters are read as floats, but num counts all of them, so a
        // fifth is counted and then rejected by the count check.
        foreach (CacheDescriptorBase item in GetObjects())
        {
            num++;
            if (num == 1)
            {
                NumericValue numericValue = item as NumericValue;
                if (numericValue == null)
                {
                    // The message carries the 1-based position and the offending item, and parsing
                    // stops without touching the points.
                    ApplyTitle(string.Format(ResourceStrings2.GetString(-923462771), num, item));
                    return;
                }

                num2 = (float)numericValue.GetValue();
            }

            if (num == 2)
            {
                NumericValue numericValue2 = item as NumericValue;
                if (numericValue2 == null)
                {
                    ApplyTitle(string.Format(ResourceStrings2.GetString(-923462771), num, item));
                    return;
                }

                num3 = (float)numericValue2.GetValue();
            }

            if (num == 3)
            {
                NumericValue numericValue3 = item as NumericValue;
                if (numericValue3 == null)
                {
                    ApplyTitle(string.Format(ResourceStrings2.GetString(-923462771), num, item));
                    return;
                }

                num4 = (float)numericValue3.GetValue();
            }

            if (num == 4)
            {
                NumericValue numericValue4 = item as NumericValue;
                if (numericValue4 == null)
                {
                    ApplyTitle(string.Format(ResourceStrings2.GetString(-923462771), num, item));
                    return;
                }

                num5 = (float)numericValue4.GetValue();
            }
        }

        // Only 2 or 4 values are accepted; three values such as 10, 20, 30 are read and then
        // rejected here.
        if (num < 2 || num == 3 || num > 4)
        {
            ApplyTitle(string.Format(ResourceStrings2.GetString(-923462698), num));
            return;
        }

        if (num == 2)
        {
            a.GetPointSettings().GetScalingPoints().SetPoints(new Offset2D(num2, num3));
            return;
        }

        if (num == 4)
        {
            a.GetPointSettings().GetScalingPoints().SetPoints(new Offset2D(num2, num3), new Offset2D(num4, num5));
            // For example, (0,100) and (50,20) set mirrored because 20 < 100; this path never
            // clears the flag.
            if (num5 < num3)
            {
                a.GetPointSettings().SetMirrored(value: true);
            }
        }
    }
}
