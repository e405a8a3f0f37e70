/*
 * Resolves a font through a fixed fallback chain and remembers the last request. ResolveFont first
 * tries the cache, but only when the style source reports IsHidden. It then tries the regular
 * catalog with the culture fixed at construction, then linked default fonts, then a font of one
 * fixed family from the provider, and throws if that also returns null. The fontFamily and
 * fontStyle fields hold the last resolved family and style, so ResolveCurrentFont can resolve them
 * again at another size. ResolveFontFrom either rebuilds a FontResult directly or falls back to
 * ResolveFont.
 */
using System.Drawing;

/// <exclude/>
internal sealed class FontFallbackResolver : FontMetricsSource
{
    private readonly ITextInfo styleSource;
    private readonly FontCatalog regularFonts;
    private readonly ImageContext CacheFont;
    private readonly IFontProvider defaultFontsFamilyMapping;
    private readonly AssetSource defaultFonts;
    private readonly string culture;
    private readonly IDocumentOpener _useSubstitutionsLogger;

    private string fontFamily;
    private FontStyle fontStyle;

    public FontFallbackResolver(ITextInfo htmlPageFont, FontCatalog regularFonts, ImageContext CacheFont, IFontProvider defaultFontsFamilyMapping, AssetSource defaultFonts, IDocumentOpener useSubstitutionsLogger)
    {
        this.styleSource = htmlPageFont;
        this.CacheFont = CacheFont;
        this.regularFonts = regularFonts;
        this.defaultFontsFamilyMapping = defaultFontsFamilyMapping;
        this.defaultFonts = defaultFonts;
        this._useSubstitutionsLogger = useSubstitutionsLogger;
        this.culture = regularFonts.GetCulture(htmlPageFont.Features());
    }

    public IFontMetrics ResolveFont(string fontFamily, float sizeInPoints, FontStyle fontStyle)
    {
        // Stored before the lookup so ResolveCurrentFont can repeat it. On the last fallback these
        // are replaced by the substitute's family and style, and on failure they are cleared.
        this.fontFamily = fontFamily;
        this.fontStyle = fontStyle;

        IFontMetrics f;
        if (this.styleSource.IsHidden())
        {
            f = this.CacheFont.FindCachedFont(fontFamily, sizeInPoints, fontStyle);
            if (f != null)
                return f;
        }

        IFontMetrics regularFont = this.regularFonts.FindFont(fontFamily, sizeInPoints, fontStyle, this.culture);
        if (regularFont != null)
            return regularFont;

        IFontMetrics linkedFont = this.defaultFonts.FindLinkedFont(fontFamily, sizeInPoints, fontStyle);
        if (linkedFont != null)
            return linkedFont;

        IFontMetrics regularResultFont = this.defaultFontsFamilyMapping.CreateFont(StringTable.Get(1246910313), sizeInPoints, fontStyle);
        if (regularResultFont != null)
        {
            this.fontFamily = regularResultFont.FamilyName();
            this.fontStyle = regularResultFont.Style();

            // A substitution is reported only when the returned family differs, ignoring case,
            // from the requested one.
            if (!string.Equals(fontFamily, regularResultFont.FamilyName(), System.StringComparison.OrdinalIgnoreCase))
                this._useSubstitutionsLogger.OpenWithPaths(fontFamily, regularResultFont.FamilyName(), StringTable.Get(1246957302));
            return regularResultFont;
        }

        // Cleared so that later ResolveCurrentFont calls return null instead of retrying the
        // failed family.
        this.fontFamily = null;
        this.fontStyle = FontStyle.Regular;
        throw new System.InvalidOperationException(StringTable.Get(1246957269));
    }

    /// <summary>
    /// Returns font with size and new style.
    /// </summary>
    public IFontMetrics ResolveFontFrom(IFontMetrics font, float sizeInPoints, FontStyle fontStyle)
    {
        if (font == null)
            throw new System.ArgumentNullException(StringTable.Get(1246957223));

        if (sizeInPoints <= 0f)
            throw new System.ArgumentOutOfRangeException(StringTable.Get(1246957212));

        // A FontResult with a brush is rebuilt around the same underlying font, keeping its spec
        // kind and IsBold. This skips the lookup chain and leaves the remembered family and style
        // unchanged.
        var result = font as FontResult;
        if (result != null && font.Brush() != null)
        {
            return new FontResult(
                font.Brush() is StyledFontSpec ? new StyledFontSpec(sizeInPoints, fontStyle, result.Brush().GetFont()) : new FontRun(sizeInPoints, fontStyle, result.Brush().GetFont()),
                font.IsBold());
        }

        return this.ResolveFont(font.FamilyName(), sizeInPoints, fontStyle);
    }

    public IFontMetrics ResolveCurrentFont(float size)
    {
        if (string.IsNullOrEmpty(this.fontFamily))
            return null;

        return this.ResolveFont(this.fontFamily, size, this.fontStyle);
    }
}
