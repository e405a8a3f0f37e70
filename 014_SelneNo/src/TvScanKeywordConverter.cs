/*
 * Converts TvScan values to and from keyword strings held in StringTable, supporting only
 * Progressive and Interlace.
 */
using System;
using Aspose.Css.Common;

internal sealed class TvScanKeywordConverter : EnumConverterBase<TvScan>
{
    public TvScanKeywordConverter()
    {
    }

    public override string ToString(TvScan value)
    {
        return value switch
        {
            TvScan.Progressive => StringTable.GetString(1522937182),
            TvScan.Interlace => StringTable.GetString(1522937160),
            _ => throw new ArgumentException(StringTable.GetString(1522930929)),
        };
    }

    public override bool TryParse(string text, out TvScan value)
    {
        // Input is lower-cased before comparison. Text matching neither keyword throws
        // ArgumentException with the message used by ToString's default case, so this never
        // returns false.
        string keyword = text.ToLower();
        if (keyword == StringTable.GetString(1522937160))
        {
            value = TvScan.Interlace;
            return true;
        }
        if (keyword == StringTable.GetString(1522937182))
        {
            value = TvScan.Progressive;
            return true;
        }
        throw new ArgumentException(StringTable.GetString(1522930929));
    }
}
