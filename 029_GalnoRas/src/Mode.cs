/*
 * Wraps a FormatKind in one of four shared instances and maps it to display text. The value can be
 * changed through SetValue, and because the instances are shared, a change is seen by every caller
 * using them.
 */
using System;

internal sealed class Mode
{
    private FormatKind value;

    public static Mode Nothing = new Mode(FormatKind.PlainText);
    public static Mode Single = new Mode(FormatKind.ImageScaling);
    public static Mode Double = new Mode(FormatKind.HtmlEncode);
    public static Mode Triple = new Mode(FormatKind.Base64Encode);

    public FormatKind GetValue()
    {
        return value;
    }

    public void SetValue(FormatKind value)
    {
        this.value = value;
    }

    private Mode(FormatKind value)
    {
        SetValue(value);
    }

    public string GetText()
    {
        switch (GetValue())
        {
            case FormatKind.PlainText:
                return GetDefaultText();
            // ImageScaling and HtmlEncode return the same text.
            case FormatKind.ImageScaling:
                return StringTable.Lookup(678447018);
            case FormatKind.HtmlEncode:
                return StringTable.Lookup(678447018);
            case FormatKind.Base64Encode:
                return StringTable.Lookup(678447003);
            // Only the four listed kinds have text, and any other FormatKind throws.
            default:
                throw new NotSupportedException(StringTable.Lookup(678447095));
        }
    }

    private static string GetDefaultText()
    {
        return StringTable.Lookup(678447056);
    }
}
