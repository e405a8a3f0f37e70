/*
 * Parses the command whose kind is OperationCode.Lt. With no parameters it moves the current
 * stroke into the fill brush slot and leaves the stroke unresolved. With one to three numeric
 * parameters it builds a new stroke from line type, pattern length and mode, falling back to the
 * existing stroke's values for those not given. A separate style node reports normal blending.
 */
using System;

internal sealed class DefaultBlendOptions : StyleNodeBase
{
    internal override BlendMode GetPropertyValue() => BlendMode.Normal;
}

internal sealed class PltLineTypeCommand : KindBase
{
    internal override OperationCode GetKind() => OperationCode.Lt;

    internal override void ParseObject(ref ZenviNor.FileFormats.Plt.PltParsers.PltParser.PltPlotProperties properties, out ZenviNor.FileFormats.Plt.PltParsers.PltParser.PltPlotItems.PltPlotObject plotObject)
    {
        if (properties == null)
        {
            // A null argument throws before plotObject is assigned; every other path sets
            // plotObject to null.
            throw new ArgumentNullException(ResourceStrings2.GetString(-923462314));
        }

        plotObject = null;
        // An empty scale setting makes the command a no-op.
        if (properties.GetScaleSettings().IsEmpty())
        {
            return;
        }

        // With no parameters, the current stroke is parked in the fill brush slot; a later single
        // parameter of 99 copies it back.
        if (GetObjectCount() == 0)
        {
            properties.SetFillBrush(properties.GetStrokeBrush());
            properties.SetStrokeBrush(Transformer.Unresolved());
            return;
        }

        int lineType = 0;
        double patternLength = 0d;
        int mode = 0;
        int num = 0;
        // Only the first three parameters are type-checked. A non-numeric one among them is
        // reported through ApplyTitle with its position and value, and parsing stops without
        // changing properties; further items are only counted.
        foreach (CacheDescriptorBase item in GetObjects())
        {
            num++;
            if (num == 1)
            {
                NumericValue first = item as NumericValue;
                if (first == null)
                {
                    ApplyTitle(string.Format(ResourceStrings2.GetString(-923462771), num, item));
                    return;
                }

                lineType = (int)first.GetValue();
            }

            if (num == 2)
            {
                NumericValue second = item as NumericValue;
                if (second == null)
                {
                    ApplyTitle(string.Format(ResourceStrings2.GetString(-923462771), num, item));
                    return;
                }

                patternLength = second.GetValue();
            }

            if (num == 3)
            {
                NumericValue third = item as NumericValue;
                if (third == null)
                {
                    ApplyTitle(string.Format(ResourceStrings2.GetString(-923462771), num, item));
                    return;
                }

                mode = (int)third.GetValue();
            }
        }

        // More than three parameters is reported as an error, and the stroke is left unchanged.
        if (num < 1 || num > 3)
        {
            ApplyTitle(string.Format(ResourceStrings2.GetString(-923462698), num));
            return;
        }

        if (num == 1)
        {
            if (lineType == 99)
            {
                properties.SetStrokeBrush(properties.GetFillBrush());
                return;
            }

            // Values not given come from the current stroke, or weight 4 and count 0 when there is
            // none; the int cast truncates the numeric line type.
            properties.SetStrokeBrush(Transformer.Create(lineType, properties.GetStrokeBrush() != null ? properties.GetStrokeBrush().GetWeight() : 4d, properties.GetStrokeBrush() != null ? properties.GetStrokeBrush().GetCount() : 0));
            return;
        }

        if (num == 2)
        {
            properties.SetStrokeBrush(Transformer.Create(lineType, patternLength, properties.GetStrokeBrush() != null ? properties.GetStrokeBrush().GetCount() : 0));
            return;
        }

        if (num == 3)
        {
            properties.SetStrokeBrush(Transformer.Create(lineType, patternLength, mode));
        }
    }
}
