/*
 * Maps theme font names to actual font names and keeps a document reference and a per-format font
 * cache.
 */
using System.Collections.Generic;

using ZenbeMex;
using ZenbeMex.Themes;
using ZenbeMex.XAttr;

internal sealed class FontNameResolver
    : IShapeResolver
{
    [LinkAttribute]
    private readonly DocumentBase mDocument;

    private readonly Dictionary<TextFormat, FontBase> mCachedFonts = new Dictionary<TextFormat, FontBase>();

    public FontNameResolver(DocumentBase document)
    {
        mDocument = document;
    }

    /// <summary>
    /// Each of six specific names selects one theme font slot, major or minor for Latin,
    /// complex-script or East Asian text, and the theme resolves that slot to a name.
    /// </summary>
    internal static string ResolveThemeFont(string name, Theme theme)
    {
        // Without a theme, only the major Latin name is swapped for a fixed fallback; every other
        // name comes back as given.
        if (theme == null)
        {
            name = name == StringTable2.Lookup(-2076758853) ? StringTable2.Lookup(-2076913255) : name;
            return name;
        }

        IThemeResolver resolver = theme;
        if (name == StringTable2.Lookup(-2076758853))
        {
            return resolver.ResolveName(FontSlot2.MajorLatin);
        }
        if (name == StringTable2.Lookup(-2076758858))
        {
            return resolver.ResolveName(FontSlot2.MajorComplexScript);
        }
        if (name == StringTable2.Lookup(-2076758879))
        {
            return resolver.ResolveName(FontSlot2.MajorEastAsian);
        }
        if (name == StringTable2.Lookup(-2076758820))
        {
            return resolver.ResolveName(FontSlot2.MinorLatin);
        }
        if (name == StringTable2.Lookup(-2076758833))
        {
            return resolver.ResolveName(FontSlot2.MinorComplexScript);
        }
        if (name == StringTable2.Lookup(-2076758790))
        {
            return resolver.ResolveName(FontSlot2.MinorEastAsian);
        }
        // Names that match no slot pass through unchanged.
        return name;
    }
}
