/*
 * Holds the faces of one font family keyed by their FontStyle bit value, so a style lookup is a
 * single dictionary read, and FindFace falls back to a nearby style when asked to.
 */
using System.Collections.Generic;
using System.Drawing;

internal sealed class FontFamily2
{
    private readonly string familyName;

    private readonly IntKeyDictionary<FontDescriptor2> faces;

    internal FontFamily2(string fontName, IEnumerable<FontDescriptor2> fontFaces)
    {
        familyName = fontName;
        faces = new IntKeyDictionary<FontDescriptor2>();
        foreach (FontDescriptor2 font_face in fontFaces)
        {
            // A later face with the same style replaces an earlier one, so only one face is kept
            // per style.
            faces[(int) font_face.GetStyle()] = font_face;
        }
    }

    internal string GetFamilyName()
    {
        return familyName;
    }

    internal int GetFaceCount()
    {
        return faces.LiveCount();
    }

    internal FontDescriptor2 FindFace(FontStyle fontStyle, bool tryAnotherFontFaceStyle)
    {
        FontDescriptor2 font_face = faces[(int) fontStyle];
        if (font_face != null)
        {
            return font_face;
        }
        // When the flag is not set, only an exact style match is returned.
        if (!tryAnotherFontFaceStyle)
        {
            return null;
        }

        // Each fallback clears one flag from the requested style, not cumulatively: for
        // Bold|Italic|Underline (7) the tries are 7, then 3, then 7 again, then 5, then 6, then
        // Regular (0), then any face.
        FontStyle style = fontStyle & ~FontStyle.Underline;
        font_face = faces[(int) style];
        if (font_face != null)
        {
            return font_face;
        }

        style = fontStyle & ~FontStyle.Strikeout;
        font_face = faces[(int) style];
        if (font_face != null)
        {
            return font_face;
        }

        style = fontStyle & ~FontStyle.Italic;
        font_face = faces[(int) style];
        if (font_face != null)
        {
            return font_face;
        }

        style = fontStyle & ~FontStyle.Bold;
        font_face = faces[(int) style];
        if (font_face != null)
        {
            return font_face;
        }

        style = FontStyle.Regular;
        font_face = faces[(int) style];
        if (font_face != null)
        {
            return font_face;
        }

        // Returns whichever face enumerates first, so null is reached only for a family with no
        // faces.
        foreach (FontDescriptor2 first_font_face in faces.AsEnumerable())
        {
            return first_font_face;
        }

        return null;
    }
}
