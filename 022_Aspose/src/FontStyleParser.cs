/*
 * Turns a style name into FontStyle flags. It splits the name before each capital letter, maps
 * each piece through FontStyleMap or Enum.Parse, and ORs the results. Pieces that match neither
 * count as Regular.
 */
using System;
using System.Collections.Generic;
using Aspose.PSD;

internal static class FontStyleParser
{
    internal static readonly Dictionary<string, FontStyle> FontStyleMap = new Dictionary<string, FontStyle>()
    {
        { StringTable.DecodeString(2109686859), FontStyle.Bold | FontStyle.Italic },
        { StringTable.DecodeString(2109686905), FontStyle.Regular },
        { StringTable.DecodeString(2109476013), FontStyle.Bold },
        { StringTable.DecodeString(2109476000), FontStyle.Italic },
        { StringTable.DecodeString(2109593919), FontStyle.Regular },
        { StringTable.DecodeString(2109686891), FontStyle.Bold },
        { StringTable.DecodeString(2109692821), FontStyle.Bold },
    };

    internal static FontStyle ParseStyleName(string styleName)
    {
        FontStyle style = FontStyle.Regular;
        string token = string.Empty;
        List<string> tokens = new List<string>();
        // "BoldItalic" splits into "Bold" and "Italic", a run of capitals splits letter by letter
        // ("ABC" gives "A", "B", "C"), and an empty name yields one empty token.
        for (int i = 0; i < styleName.Length; i++)
        {
            char ch = styleName[i];
            if (char.IsUpper(ch) && token != string.Empty)
            {
                tokens.Add(token);
                token = string.Empty;
            }
            token = token + ch;
        }
        tokens.Add(token);

        for (int i = 0; i < tokens.Count; i++)
        {
            if (i == 0)
            {
                style = ParseStyleToken(tokens[i]);
            }
            else
            {
                style |= ParseStyleToken(tokens[i]);
            }
        }
        return style;
    }

    internal static FontStyle ParseStyleToken(string token)
    {
        // The lookup uses the lower-cased token, so only map keys written in lower case can ever
        // match.
        if (FontStyleMap.ContainsKey(token.ToLowerInvariant()))
        {
            return FontStyleMap[token.ToLowerInvariant()];
        }
        try
        {
            // Enum.Parse here is case-sensitive and also accepts numeric strings such as "1". An
            // empty or unknown token throws, and the catch turns that into Regular.
            return (FontStyle)Enum.Parse(typeof(FontStyle), token);
        }
        catch (Exception)
        {
            return FontStyle.Regular;
        }
    }
}
