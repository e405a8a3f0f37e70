/*
 * Keeps one PrivateFontCollection for each bold/italic combination, created the first time a font
 * file or memory font is added for that style. ResolveFamily looks up a family name in the
 * collection for the requested style, then tries related styles. GetFamilies merges the families
 * of every collection and sorts them by name.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Text;

internal sealed class PrivateFontRegistry : IDisposable
{
    /// <summary>
    /// Keys are always normalized to the Bold and Italic bits, so the dictionary holds at most four
    /// entries.
    /// </summary>
    private readonly Dictionary<FontStyle, PrivateFontCollection> fontCollections =
        new Dictionary<FontStyle, PrivateFontCollection>();

    private bool disposed;

    public PrivateFontRegistry()
    {
    }

    public List<FontFamily> GetFamilies()
    {
        PrivateFontCollection privateFontCollection = null;

        List<FontFamily> list = new List<FontFamily>();
        foreach (PrivateFontCollection item in fontCollections.Values)
        {
            privateFontCollection = item;
            if (privateFontCollection == null)
            {
                continue;
            }

            list.AddRange(privateFontCollection.Families);
        }

        // Names are sorted with string.CompareTo; a family present in several collections is
        // listed once for each.
        list.Sort(delegate(FontFamily a, FontFamily b)
        {
            return a.Name.CompareTo(b.Name);
        });
        return list;
    }

    public void AddFontFile(string fontFile, FontStyle fontStyle)
    {
        GetOrCreateCollection(fontStyle).AddFontFile(fontFile);
    }

    public void AddFontMemory(IntPtr fontAddress, int fontLenght, FontStyle fontStyle)
    {
        GetOrCreateCollection(fontStyle).AddMemoryFont(fontAddress, fontLenght);
    }

    public void Dispose()
    {
        if (disposed)
        {
            return;
        }

        foreach (PrivateFontCollection value in fontCollections.Values)
        {
            value?.Dispose();
        }

        // A second call returns early; the disposed collections stay in the dictionary.
        disposed = true;
        GC.SuppressFinalize(this);
    }

    public FontFamily ResolveFamily(string name, FontStyle style)
    {
        FontFamily fontFamily = null;
        // On this first attempt a name match is accepted without checking IsStyleAvailable.
        if (TryGetCollection(style, out var value))
        {
            fontFamily = FindFamily(name, value);
        }

        if (fontFamily != null)
        {
            return fontFamily;
        }

        FontStyle fontStyle = style & FontStyle.Bold;
        // For Bold|Italic the candidates are {Bold|Italic, Bold, Regular}, for Italic they are
        // {Italic, Regular, Bold}, and for Regular they are {Regular, Regular, Bold}.
        FontStyle[] array = new FontStyle[3] { (style & FontStyle.Italic) | fontStyle, fontStyle, fontStyle ^ FontStyle.Bold };
        foreach (FontStyle fontStyle2 in array)
        {
            if (TryGetCollection(fontStyle2, out value))
            {
                fontFamily = FindFamily(name, value);
                // In the fallback a family is returned early only when it reports the candidate
                // style as available.
                if (fontFamily != null && fontFamily.IsStyleAvailable(fontStyle2))
                {
                    return fontFamily;
                }
            }
        }

        // This is the lookup result from the last candidate collection that existed, which may be
        // null or a family lacking the style.
        return fontFamily;
    }

    private static FontStyle NormalizeStyle(FontStyle fontStyle)
    {
        return fontStyle & (FontStyle.Bold | FontStyle.Italic);
    }

    /// <summary>
    /// Looks up the normalized style and, if it is missing, creates a collection and stores it
    /// under that key.
    /// </summary>
    private PrivateFontCollection GetOrCreateCollection(FontStyle style)
    {
        PrivateFontCollection fonts;
        FontStyle fontStyle = NormalizeStyle(style);
        if (fontCollections.TryGetValue(fontStyle, out var value))
        {
            return value;
        }

        value = new PrivateFontCollection();
        fonts = value;
        fontCollections[fontStyle] = fonts;
        return value;
    }

    private bool TryGetCollection(FontStyle fontStyle, out PrivateFontCollection fonts)
    {
        FontStyle fontStyle2 = NormalizeStyle(fontStyle);
        fonts = null;
        return fontCollections.TryGetValue(fontStyle2, out fonts);
    }

    /// <summary>
    /// Prefers an exact name match, then a DataHelper.EqualsIgnoreCase match, and returns null when
    /// neither is found.
    /// </summary>
    private static FontFamily FindFamily(string name, PrivateFontCollection privateFonts)
    {
        FontFamily[] fontFamilies = privateFonts.Families;
        return Array.Find(fontFamilies, delegate(FontFamily a)
        {
            var name2 = a.Name;
            return name2 == name;
        }) ?? Array.Find(fontFamilies, delegate(FontFamily a)
        {
            var name2 = a.Name;
            return DataHelper.EqualsIgnoreCase(name2, name);
        });
    }
}
