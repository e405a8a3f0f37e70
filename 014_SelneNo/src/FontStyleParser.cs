/*
 * Turns a font style name into FontStyle flags by splitting it into words at uppercase letters and
 * combining each word's style. Words are looked up in KnownStyles first, then parsed as FontStyle
 * member names; any other word contributes default(FontStyle).
 */
using System;
using System.Collections.Generic;
using SelneNo;

/// <summary>
/// Parses font style names.
/// </summary>
internal static class FontStyleParser
{
    /// <summary>
    /// Keys match case-sensitively, and several names share a flag: Demi, Heavy and Semibold all
    /// mean Bold.
    /// </summary>
    internal static readonly Dictionary<string, FontStyle> KnownStyles = new Dictionary<string, FontStyle>
    {
        {"Bold",      FontStyle.Bold},
        {"BoldItalic",FontStyle.Bold|FontStyle.Italic},
        {"Book",      FontStyle.Regular},
        {"Demi",      FontStyle.Bold},
        {"Heavy",     FontStyle.Bold},
        {"Italic",    FontStyle.Italic},
        {"Medium",    FontStyle.Regular},
        {"Regular",   FontStyle.Regular},
        {"Roman",     FontStyle.Regular},
        {"Semibold",  FontStyle.Bold},
        {"Oblique",   FontStyle.Italic},
    };

    internal static FontStyle ParseFontStyle(string name)
    {
        string substring = string.Empty;
        List<string> stringList = new List<string>();

        // A new word starts at each uppercase letter after the first character: SemiboldOblique
        // splits into Semibold and Oblique, and ABC into A, B and C. A null name throws
        // NullReferenceException here.
        foreach (var ch in name)
        {
            if (char.IsUpper(ch) && substring != string.Empty)
            {
                stringList.Add(substring);
                substring = string.Empty;
            }

            substring += ch.ToString();
        }

        // The last word is added even when empty, so an empty name yields one empty word.
        stringList.Add(substring);

        var size = stringList.Count;
        FontStyle fontStyle = FontStyle.Regular;

        // The first word sets the result and later ones are ORed in, so SemiboldOblique gives Bold
        // | Italic.
        for (int i = 0; i < size; i++)
        {
            if (i == 0)
            {
                fontStyle = ParseStyleToken(stringList[i]);
            }
            else
            {
                fontStyle |= ParseStyleToken(stringList[i]);
            }
        }

        return fontStyle;
    }

    /// <summary>
    /// Gets font style by style name.
    /// </summary>
    /// <param name="styleName">Style name.</param>
    /// <returns>FontStyle object.</returns>
    internal static FontStyle ParseStyleToken(string styleName)
    {
        if (KnownStyles.ContainsKey(styleName))
            return KnownStyles[styleName];
        // Enum.Parse throws for unknown names, including the empty word; the catch turns that into
        // default(FontStyle), whose zero value adds no flags when ORed.
        FontStyle fontStyle = default(FontStyle);
        try
        {
            var value =
                (FontStyle)Enum.Parse(typeof(FontStyle), styleName);
            fontStyle = value;
        }
        catch (Exception)
        {
            fontStyle = default(FontStyle);
        }
        return fontStyle;
    }
}
