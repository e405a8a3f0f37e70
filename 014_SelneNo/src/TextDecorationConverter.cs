/*
 * Converts TextDecoration values to and from strings kept in StringTable. ToString and TryParse
 * use the same key for each value, so the two directions stay paired. Any value or string outside
 * the five known cases throws ArgumentException instead of returning a failure.
 */
using System;
using Aspose.Css.Model.Type;

internal sealed class TextDecorationConverter : EnumConverterBase<TextDecoration>
{
    public TextDecorationConverter()
    {
    }

    public override string ToString(TextDecoration value)
    {
        switch (value)
        {
            case TextDecoration.None: return StringTable.GetString(1522926715);
            case TextDecoration.Underline: return StringTable.GetString(1522937894);
            case TextDecoration.Overline: return StringTable.GetString(1522937878);
            case TextDecoration.LineThrough: return StringTable.GetString(1522937863);
            case TextDecoration.Blink: return StringTable.GetString(1522938096);
            // An enum value outside the five cases, such as a cast integer, throws rather than
            // returning text.
            default: throw new ArgumentException(StringTable.GetString(1522930929));
        }
    }

    /// <summary>
    /// Never returns false. An unmatched string throws, and a null string fails at ToLower. The
    /// input is lowered with the current culture before being compared with the table strings.
    /// </summary>
    public override bool TryParse(string str, out TextDecoration value)
    {
        string text = str.ToLower();
        if (text == StringTable.GetString(1522926715))
        {
            value = TextDecoration.None;
            return true;
        }
        if (text == StringTable.GetString(1522937894))
        {
            value = TextDecoration.Underline;
            return true;
        }
        if (text == StringTable.GetString(1522937878))
        {
            value = TextDecoration.Overline;
            return true;
        }
        if (text == StringTable.GetString(1522937863))
        {
            value = TextDecoration.LineThrough;
            return true;
        }
        if (text == StringTable.GetString(1522938096))
        {
            value = TextDecoration.Blink;
            return true;
        }
        // Uses a different message key from the ToString failure.
        throw new ArgumentException(StringTable.GetString(1522928160));
    }
}
