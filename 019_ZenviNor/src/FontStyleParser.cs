/*
 * Turns a style name into FontStyles flags by splitting it into capitalized words and OR-ing the
 * style each word maps to. Each word is looked up first in the StyleByName table and then, failing
 * that, parsed as a FontStyles member name.
 */
using System;
using System.Collections.Generic;

internal static class FontStyleParser
{
    /// <summary>
    /// Aliases are checked before enum parsing, and several keys map to the same flag.
    /// </summary>
    internal static readonly global::System.Collections.Generic.Dictionary<string, FontStyles> StyleByName = new global::System.Collections.Generic.Dictionary<string, FontStyles>
    {
        { ResourceStrings2.GetString(-923757069), FontStyles.Bold | FontStyles.Italic },
        { ResourceStrings2.GetString(-923526868), FontStyles.Regular },
        { ResourceStrings2.GetString(-923526789), FontStyles.Bold },
        { ResourceStrings2.GetString(-923521283), FontStyles.Italic },
        { ResourceStrings2.GetString(-923295145), FontStyles.Regular },
        { ResourceStrings2.GetString(-923757119), FontStyles.Bold },
        { ResourceStrings2.GetString(-923757101), FontStyles.Bold }
    };

    internal static FontStyles ParseStyle(string name)
    {
        string word = string.Empty;
        global::System.Collections.Generic.List<string> words = new global::System.Collections.Generic.List<string>();
        // A new word starts at each uppercase letter, so "BoldItalic" splits into "Bold" and
        // "Italic", and "ABC" into three one-letter words; a null name throws here.
        for (int j = 0; j < name.Length; j++)
        {
            char m = name[j];
            if (global::System.Char.IsUpper(m) && word != string.Empty)
            {
                words.Add(word);
                word = string.Empty;
            }
            word += m.ToString();
        }
        words.Add(word);
        FontStyles style = FontStyles.Regular;
        int n = words.Count;
        for (int c = 0; c < n; c++)
        {
            if (c == 0)
            {
                // The first word replaces the initial Regular, and later words add their flags to
                // it.
                style = ParseSingleStyle(words[c]);
            }
            else
            {
                style |= ParseSingleStyle(words[c]);
            }
        }
        return style;
    }

    internal static FontStyles ParseSingleStyle(string name)
    {
        FontStyles style;
        if (StyleByName.ContainsKey(name))
        {
            return StyleByName[name];
        }
        try
        {
            style = (FontStyles)System.Enum.Parse(typeof(FontStyles), name);
        }
        catch (global::System.Exception)
        {
            // A word that neither matches a key nor parses yields default(FontStyles) instead of
            // throwing.
            style = default(FontStyles);
        }
        return style;
    }
}
