/*
 * Resolves fonts from a set of folders. Each folder becomes a DirectoryEntryProvider feeding one
 * FontCatalog, and name lookups go through that catalog with fallbacks. CreateLayout wraps the
 * resolved match in a FontBase of the requested size and style.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Linq;

internal sealed class FontProvider : IStyledFontFactory, IFontFactory
{
    private readonly FontCatalog fontCatalog;

    private readonly ksm fontMatcher;

    public FontProvider(System.Collections.Generic.IReadOnlyCollection<string> folders)
    {
        IResourceProvider[] providers = System.Linq.Enumerable.ToArray(System.Linq.Enumerable.Cast<IResourceProvider>(System.Linq.Enumerable.Select(folders, folder => new DirectoryEntryProvider(folder))));
        fontCatalog = new FontCatalog(providers);
        fontMatcher = ksm.clxc();
    }

    public FontMatch FindFont(string fontName, System.Drawing.FontStyle style)
    {
        return fontCatalog.eqro(fontName, style);
    }

    /// <summary>
    /// Tries the requested name first, then a fixed fallback name from StringTable2 with the same
    /// style, then the catalog's eqrq result.
    /// </summary>
    public FontMatch CreateFontFromFile(string fontName, System.Drawing.FontStyle style)
    {
        FontMatch match;
        match = FindFont(fontName, style);
        if (match == null)
        {
            match = fontCatalog.eqro(StringTable2.Lookup(-2076888577), style);
        }

        if (match == null)
        {
            match = fontCatalog.eqrq();
        }

        return match;
    }

    public FontMatch FindFont(FontMatch match, int code, bool flag)
    {
        // Passes this provider into the matcher so it can call back into these lookups.
        return fontMatcher.clxc(match, code, flag, this);
    }

    public FontBase CreateLayout(string fontName, float size, System.Drawing.FontStyle style)
    {
        return CreateLayout(fontName, size, style, style, false, false);
    }

    public FontBase CreateLayout(string fontName, float size, System.Drawing.FontStyle style, System.Drawing.FontStyle lookupStyle, bool applyFlag, bool unusedFlag)
    {
        // lookupStyle chooses the face, while style is the value the FontBase records.
        FontMatch match = CreateFontFromFile(fontName, lookupStyle);
        return new FontBase(size, style, match, applyFlag, false, false, false);
    }
}
