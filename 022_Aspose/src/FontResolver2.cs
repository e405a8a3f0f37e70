/*
 * Turns text font metrics into a System.Drawing Font, preferring the family supplied by a font
 * loader and falling back to a lookup by name. A static cache of installed families, filled once
 * by the static constructor, backs the fallbacks. When the requested name cannot build a font, the
 * exact cached name is tried first, then a decoded default name, then any cached family. Styles a
 * family lacks are replaced by the nearest one it offers.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Drawing.Text;
using System.IO;

internal static class FontResolver2
{
    /// <summary>
    /// Keyed by exact family name; a later family with the same name replaces an earlier one.
    /// </summary>
    private static readonly Hashtable FontFamilies;

    static FontResolver2()
    {
        FontFamilies = new Hashtable();

        FontFamily[] families;
        // Only the Families array is kept; the collection itself is disposed immediately.
        using (var collection = new InstalledFontCollection())
        {
            families = collection.Families;
        }

        foreach (FontFamily family in families)
        {
            FontFamilies[family.Name] = family;
        }
    }

    public static Font CreateFont(TextFontMetrics fontInfo, TempFontLoader fontRenderer)
    {
        float size = fontInfo.GetSize();

        // Fonts whose file lies in one of the font manager's source folders skip the loader and go
        // straight to the name-based path. A loader exception or a null family also falls through
        // to that path.
        if (!IsEmbeddedFont(fontInfo))
        {
            try
            {
                FontFamily family = fontRenderer.GetFontFamily(fontInfo);
                if (family != null)
                    return new Font(family, size, GetCompatibleFontStyle(family, fontInfo.GetStyle()), GraphicsUnit.Point);
            }
            catch (Exception)
            {
            }
        }
        
        return CreateFontSafe(fontInfo.GetFamilyName(), size, fontInfo.GetStyle());  
    }

    public static Font CreateFontSafe(string fontName, float fontSize, FontStyle fontStyle)
    {
        try
        {
            // If the constructor throws for this name or style, the catch picks a cached family
            // and a style that family supports.
            return new Font(fontName, fontSize, fontStyle, GraphicsUnit.Point);
        }
        catch (Exception)
        {
            FontFamily family = GetCompatibleFontFamily(fontName);
            FontStyle gdiStyle = GetCompatibleFontStyle(family, fontStyle);
            return new Font(family.Name, fontSize, gdiStyle, GraphicsUnit.Point);
        }
    }

    private static FontFamily GetCompatibleFontFamily(string fontName)
    {
        FontFamily family = GetFontFamily(fontName);

        if (family == null)
            family = GetFontFamily(StringTable.DecodeString(2109587165));

        if (family == null)
            family = GetDefferentFontFamily();

        if (family == null)
            throw new InvalidOperationException("There are no fonts installed on the machine");

        return family;
    }

    private static FontStyle GetCompatibleFontStyle(FontFamily fontFamily, FontStyle fontStyle)
    {
        // Example: a missing Bold|Italic tries Italic, then Bold, while a lone Bold or Italic
        // tries Bold|Italic. Those and any other styles then try Regular, Bold, Italic and
        // Bold|Italic in turn, throwing if none is available.
        if (fontFamily.IsStyleAvailable(fontStyle))
            return fontStyle;

        switch (fontStyle)
        {
            case FontStyle.Bold | FontStyle.Italic:
                if (fontFamily.IsStyleAvailable(FontStyle.Italic))
                    return FontStyle.Italic;

                if (fontFamily.IsStyleAvailable(FontStyle.Bold))
                    return FontStyle.Bold;

                break;

            case FontStyle.Bold:
            case FontStyle.Italic:
                if (fontFamily.IsStyleAvailable(FontStyle.Bold | FontStyle.Italic))
                    return FontStyle.Bold | FontStyle.Italic;

                break;
        }

        if (fontFamily.IsStyleAvailable(FontStyle.Regular))
            return FontStyle.Regular;

        if (fontFamily.IsStyleAvailable(FontStyle.Bold))
            return FontStyle.Bold;

        if (fontFamily.IsStyleAvailable(FontStyle.Italic))
            return FontStyle.Italic;

        if (fontFamily.IsStyleAvailable(FontStyle.Bold | FontStyle.Italic))
            return FontStyle.Bold | FontStyle.Italic;

        throw new InvalidOperationException("Can not find compatible font style");
    }

    private static FontFamily GetFontFamily(string fontName)
    {
        // A missing name returns null from the Hashtable rather than throwing.
        return (FontFamily)FontFamilies[fontName];
    }

    private static FontFamily GetDefferentFontFamily()
    {
        // Returns the first family in the table's enumeration order, or null when no fonts were
        // found.
        foreach (FontFamily family in FontFamilies.Values)
        {
            return family;
        }

        return null;
    }

    private static bool IsEmbeddedFont(TextFontMetrics fontInfo)
    {
        // Only file-backed fonts can match; the file's directory is compared with each source
        // folder using StringUtil.AreEqual.
        if (fontInfo.GetFont().GetSource() is FileSource)
        {
            string path = ((FileSource)fontInfo.GetFont().GetSource()).Path();
            string directory = StringUtil.IsNotEmpty(path) ? Path.GetDirectoryName(path) : null;
            if (StringUtil.IsNotEmpty(directory))
            {
                foreach (string dir in FontManager.GetDefault().GetSourceFolders())
                {
                    if (StringUtil.AreEqual(directory, dir))
                        return true;
                }
            }
            return false;
        }
        return false;
    }
}
