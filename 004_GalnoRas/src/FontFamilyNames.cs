/*
 * Maps each FontFamily4 value to the font family name string used for it; any other value throws
 * ArgumentOutOfRangeException.
 */
using System;

internal static class FontFamilyNames
{
    public static string GetFontFamilyName(FontFamily4 type)
    {
        switch (type)
        {
            case FontFamily4.System: return "System";
            case FontFamily4.CustomSansSerif: return "Segoe UI";
            case FontFamily4.CustomMonospace: return "MS Gothic";

            default: throw new ArgumentOutOfRangeException("fontName");
        }
    }
}
