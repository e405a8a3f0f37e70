using System;
using System.Collections.Generic;
using SelneNo;

/// <summary>
/// Parses font style names into <see cref="FontStyle"/> values.
/// </summary>
internal static class FontStyleParser
{
    /// <summary>
    /// Known style names and the font styles they stand for.
    /// </summary>
    internal static readonly Dictionary<string, FontStyle> StyleNames = new Dictionary<string, FontStyle>() {
        { StringTable.GetString((Int32)1522777040), FontStyle.Bold },
        { StringTable.GetString((Int32)1522777027), FontStyle.Bold | FontStyle.Italic },
        { StringTable.GetString((Int32)1523042260), FontStyle.Regular },
        { StringTable.GetString((Int32)1523042055), FontStyle.Bold },
        { StringTable.GetString((Int32)1522868986), FontStyle.Italic },
        { StringTable.GetString((Int32)1522868983), FontStyle.Italic },
        { StringTable.GetString((Int32)1522882635), FontStyle.Regular },
        { StringTable.GetString((Int32)1522777021), FontStyle.Bold },
        { StringTable.GetString((Int32)1522776995), FontStyle.Bold },
        { StringTable.GetString((Int32)1522692133), FontStyle.Italic },
        { StringTable.GetString((Int32)1522776981), FontStyle.Italic }
    };

    /// <summary>
    /// Splits a style name at its capital letters and combines the styles of the parts.
    /// </summary>
    /// <param name="styleName">The style name.</param>
    /// <returns>The combined font style.</returns>
    internal static FontStyle ParseFontStyle(string styleName)
    {
        string current;
        int index;
        List<string> parts;
        FontStyle result;
        result = FontStyle.Regular;
        current = string.Empty;
        parts = new List<string>();
        // A new part starts at each capital letter that follows other text, so "BoldItalic" gives
        // two parts.
        foreach (char ch in styleName)
        {
            if (char.IsUpper(ch) && current != string.Empty)
            {
                parts.Add(current);
                current = string.Empty;
            }

            current += ch;
        }

        // The last part is added even if empty, so an empty name yields one empty part and falls
        // to Regular.
        parts.Add(current);
        for (index = 0; index < parts.Count; index++)
        {
            // The first part replaces the Regular start value; later parts are OR-ed onto it.
            if (index == 0)
            {
                result = ParseSingleStyle(parts[index]);
            }
            else
            {
                result |= ParseSingleStyle(parts[index]);
            }
        }

        return result;
    }

    /// <summary>
    /// Converts a single style name to a font style.
    /// </summary>
    /// <param name="styleName">The style name.</param>
    /// <returns>The font style, or <see cref="FontStyle.Regular"/> if the name is unknown.</returns>
    internal static FontStyle ParseSingleStyle(string styleName)
    {
        // The table wins over the enum names, so a name found in both takes the table's style.
        if (StyleNames.ContainsKey(styleName))
        {
            return StyleNames[styleName];
        }

        // Any name neither in the table nor an enum member, including an empty one, is read as
        // Regular.
        try
        {
            return (FontStyle)Enum.Parse(typeof(FontStyle), styleName);
        }
        catch (Exception)
        {
            return FontStyle.Regular;
        }
    }
}
