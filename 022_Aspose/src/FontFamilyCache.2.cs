/*
 * Stores the fonts of one family keyed by FontStyle and finds the closest match for a requested
 * style. Adding a font whose style is already present replaces the earlier one. When b is false,
 * Find drops one style flag at a time from the original request, then tries Regular, then takes
 * any stored font.
 */
using System.Collections;
using System.Drawing;

sealed class FontFamilyCache
{
    #region fields
    private readonly string name;
    private readonly Hashtable fonts = default(Hashtable);
    #endregion

    #region ctor
    internal FontFamilyCache(string a)
    {
        name = a;
        fonts = new Hashtable();
    }
    #endregion

    #region methods

    #region qcr
    internal string Name()
    {
        return name;
    }
    #endregion

    #region me1
    internal int Count()
    {
        return fonts.Count;
    }
    #endregion

    #region me2
    internal void Add(FontInfo a)
    {
        // The key is the font's own style, so at most one font is kept per style combination.
        fonts[a.GetStyle()] = a;
    }
    #endregion

    #region me3
    internal FontInfo Find(System.Drawing.FontStyle a, bool b)
    {
        FontInfo font = (FontInfo)fonts[a];
        if (font != null)
            return font;

        // With b true only an exact style match counts, and a miss returns null.
        if (b)
            return null;

        System.Drawing.FontStyle style;
        // Replace underlining.
        style = a & ~System.Drawing.FontStyle.Underline;
        // Each fallback removes one flag from the original request, not from the previous attempt.
        // For Bold|Italic|Underline the attempts are Bold|Italic, the unchanged style again,
        // Bold|Underline, Italic|Underline, then Regular.
        font = (FontInfo)fonts[style];
        if (font != null)
            return font;

        // Replace strikethrough.
        style = a & ~System.Drawing.FontStyle.Strikeout;
        font = (FontInfo)fonts[style];
        if (font != null)
            return font;

        // Replace italics.
        style = a & ~System.Drawing.FontStyle.Italic;
        font = (FontInfo)fonts[style];
        if (font != null)
            return font;

        // Replace bold.
        style = a & ~System.Drawing.FontStyle.Bold;
        font = (FontInfo)fonts[style];
        if (font != null)
            return font;

        // Replace bold-italics with regular.
        style = System.Drawing.FontStyle.Regular;
        font = (FontInfo)fonts[style];
        if (font != null)
            return font;

        // Return the first we find.
        foreach (object t in fonts.Values)
        {
            // Hashtable order is unspecified, so which font comes back here can vary; null is
            // returned only when the family is empty.
            return (FontInfo)t;
        }

        return null;
    }
    #endregion

    #endregion
}
