/*
 * Handles a plot command with up to two numeric operands and stores them as the brush pixel
 * format. Nothing happens while the scale settings are fixed. No operands reset the format to (0,
 * 0), one operand keeps the current level, and two operands replace both parts. Unusable operands
 * are reported through ApplyTitle with a formatted message and leave the format unchanged.
 */
using System;

internal sealed class PltPenSelectHandler : KindBase
{
    internal override OperationCode GetKind()
    {
        return OperationCode.Lm;
    }

    internal override void ParseObject(ref ZenviNor.FileFormats.Plt.PltParsers.PltParser.PltPlotProperties properties, out ZenviNor.FileFormats.Plt.PltParsers.PltParser.PltPlotItems.PltPlotObject plotObject)
    {
        if (properties == null)
        {
            throw new ArgumentNullException(ResourceStrings2.GetString(-923462276));
        }

        // No plot object is ever produced, so the out value stays null on every return path.
        plotObject = null;
        if (properties.GetScaleSettings().IsFixed())
        {
            return;
        }

        if (GetObjectCount() == 0)
        {
            properties.GetBrushSettings().SetPixelFormat(new PixelFormatOptions(0, 0));
            return;
        }

        int count = 0;
        int first = 0;
        int second = 0;
        // The loop counts every operand but inspects only the first two, and a non-numeric one
        // among them stops at once with its position and value in the message.
        foreach (CacheDescriptorBase item in GetObjects())
        {
            count++;
            if (count == 1)
            {
                var value = item as NumericValue;
                if (value == null)
                {
                    ApplyTitle(string.Format(ResourceStrings2.GetString(-923462771), count, item));
                    return;
                }
                first = (int)value.GetValue();
            }

            if (count == 2)
            {
                var value = item as NumericValue;
                if (value == null)
                {
                    ApplyTitle(string.Format(ResourceStrings2.GetString(-923462771), count, item));
                    return;
                }
                second = (int)value.GetValue();
            }
        }

        // Operand 3 alone gives (3, current level), operands 3 and 5 give (3, 5), and three or
        // more operands produce only the count message.
        if (count == 1 || count == 2)
        {
            properties.GetBrushSettings().SetPixelFormat(count == 1
                ? new PixelFormatOptions(first, properties.GetBrushSettings().GetPixelFormat().GetLevel())
                : new PixelFormatOptions(first, second));
            return;
        }

        ApplyTitle(string.Format(ResourceStrings2.GetString(-923462698), count));
    }
}
