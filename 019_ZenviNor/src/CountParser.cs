/*
 * Parses the Fi plot command, which takes exactly one numeric argument and passes it to the pen
 * through edig. A non-numeric first argument, or any argument count other than one, is reported
 * through ApplyTitle and leaves the pen untouched; result is always null.
 */
using System;
using ZenviNor.FileFormats.Plt.PltParsers.PltParser;
using ZenviNor.FileFormats.Plt.PltParsers.PltParser.PltPlotItems;

internal sealed class CountParser : KindBase
{
    internal override OperationCode GetKind()
    {
        return OperationCode.Fi;
    }

    internal override void ParseObject(ref PltPlotProperties properties, out PltPlotObject result)
    {
        if (properties == null)
        {
            throw new ArgumentNullException(ResourceStrings2.GetString(-923462649));
        }
        result = null;
        int penNumber = 0;
        int count = 0;
        // Every argument is counted so extras can be rejected afterwards, but only the first is
        // examined.
        foreach (CacheDescriptorBase item in GetObjects())
        {
            count++;
            if (count == 1)
            {
                NumericValue numericValue = item as NumericValue;
                if (numericValue == null)
                {
                    ApplyTitle(string.Format(ResourceStrings2.GetString(-923462771), count, item));
                    return;
                }
                penNumber = (int)numericValue.GetValue();
            }
        }
        // Zero arguments, or two or more, fall through to the count error; two arguments report a
        // count of 2.
        if (count == 1)
        {
            properties.GetPen().edig(penNumber);
            return;
        }
        ApplyTitle(string.Format(ResourceStrings2.GetString(-923462698), count));
    }
}
