/*
 * Converts WordBreak values to and from three names read from the string table.
 */
using System;

using Aspose.Css.Model.Type;

internal sealed class WordBreakConverter : EnumConverterBase<WordBreak>
{
    public WordBreakConverter()
    {
    }
    public override string ToString(WordBreak a)
    {
        switch (a)
        {
        case WordBreak.Normal:
            return StringTable.GetString(1522927038);
        case WordBreak.BreakAll:
            return StringTable.GetString(1522937222);
        case WordBreak.KeepAll:
            return StringTable.GetString(1522936950);
        default:
            // Values other than Normal, BreakAll and KeepAll throw ArgumentException.
            throw new ArgumentException(StringTable.GetString(1522930929));
        }
    }
    public override bool TryParse(string a, out WordBreak b)
    {
        // Input is lower-cased with the current culture before comparison, so case does not
        // matter. A null string fails here with NullReferenceException.
        string text = a.ToLower();
        if (text == StringTable.GetString(1522927038))
        {
            b = WordBreak.Normal;
            return true;
        }
        if (text == StringTable.GetString(1522937222))
        {
            b = WordBreak.BreakAll;
            return true;
        }
        if (text == StringTable.GetString(1522936950))
        {
            b = WordBreak.KeepAll;
            return true;
        }
        // An unmatched name throws ArgumentException, so this method never returns false.
        throw new ArgumentException(StringTable.GetString(1522930929));
    }
}
