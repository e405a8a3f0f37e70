/*
 * Lays out a single special character identified by an integer kind code. ResolveText chooses its
 * display text, MeasureText chooses how to measure it, and ComputeWidth scales that measurement.
 * ContentWidth caches the scaled width in widthCache. Several properties change behaviour for
 * specific kind codes and for document options such as compat mode and placeholder display. Kinds
 * with no case in ResolveText throw InvalidOperationException whenever their text is needed.
 */
using ZenbeMex;
using ZenbeMex.Fonts;

internal sealed class SpecialSymbol : LayoutEntity
{
    readonly int kind;
    internal SpecialSymbol(int specialCharCode) 
    {
        kind = specialCharCode;
        // This kind starts with a content width of 0.
        if (specialCharCode == 11799)
        {
            ContentWidth = 0;
        }
    }
    internal override int EntityKind { get { return kind; } }
    internal override int TextStart { get { return 1; } }
    internal override int CharCount { get { return 1; } }
    internal override string Text => ResolveText();
    internal override bool HasLineAlignment { get { return !(EntityKind == 10785); } }

    /// <summary>
    /// When widthCache is 0, the width is recomputed as the scaled measurement plus leading and
    /// trailing spacing. Otherwise Width() is used.
    /// </summary>
    internal int CalculateWidth() { return widthCache == 0 ? GetScaledWidth() + GetLeadingSpacing() + GetTrailingSpacing() : Width(); }

    internal override int ContentWidth
    {
        // int.MinValue marks the cache as empty, and the first read fills it from GetScaledWidth.
        get { if (int.MinValue == widthCache) widthCache = GetScaledWidth(); return widthCache; }
    }
    internal override LayoutEntity Clone()
    {
        // The clone is rebuilt from the kind code, so the constructor's kind handling runs again,
        // and CopyTo then copies the remaining state.
        LayoutEntity clone = new SpecialSymbol(EntityKind);
        CopyTo(clone);
        return clone;
    }
    internal override bool HasDoubleStart { get { return GetParent() != null && GetOptions().IsCompatMode() && MatchesFilter(EntityFilter.All); } }
    internal override bool HasDoubleEnd { get { return (GetParent() != null) && (!GetOptions().IsCompatMode() || EntityKind == 10782); } }
    internal override bool HasPlaceholder { get { return (EntityKind == 10782) && GetOptions().ShowPlaceholders(); } }

    private string ResolveText()
    {
        switch (EntityKind)
        {
            case 9238:
            case 11799: return StringTable2.Lookup(-2076875419);
            case 9250: return StringTable2.Lookup(-2077228970);
            case 11284: return StringTable2.Lookup(-2076977529);
            case 11285: return StringTable2.Lookup(-2076804048);
            case 10768: return StringTable2.Lookup(-2076977474);
            case 10769: return StringTable2.Lookup(-2076977483);
            case 10770: return StringTable2.Lookup(-2076977492);
            case 10782: return StringTable2.Lookup(-2076977445);
            case 10783: return StringTable2.Lookup(-2076977454);
            case 10784: return StringTable2.Lookup(-2076978079);
            case 9747:
            case 10785: return ControlChar.BlankText;
            case 9752: return StringTable2.Lookup(-2076977463);
            case 9753: return StringTable2.Lookup(-2076977472);
            // The alternate symbol is used only when the option is on, the requested font is not a
            // symbol font, and the document charset matches 17 according to ByteMask.SameByte.
            case 9251: FontMatch fontMatch = Document().Fonts().GetFontMatch(); bool useAlternate = GetOptions().UseAlternateSymbol() && !fontMatch.GetRequest().IsSymbol() && ByteMask.SameByte(Document().GetCharset(), 17); return useAlternate ? ControlChar.AltSymbolText : ControlChar.SymbolText;
        }
        throw new System.InvalidOperationException(StringTable2.Lookup(-2076977409));
    }
    /// <summary>
    /// Kind 10770 gets a quarter of the width measured for the string used by 10768, so 40 becomes
    /// 10. Four kinds measure as zero. Any other kind measures its Text, which throws if
    /// ResolveText has no case for it.
    /// </summary>
    internal override int MeasureText() => EntityKind switch
    {
        10768 => Document().Fonts().MeasureString(StringTable2.Lookup(-2076977529)),
        10769 => Document().Fonts().MeasureString(StringTable2.Lookup(-2076804048)),
        10770 => Document().Fonts().MeasureString(StringTable2.Lookup(-2076977529)) / 4,
        9747 => MeasureBlankWidth(),
        9752 or 9753 or 10783 or 10784 => 0,
        10785 => MeasureAlignmentWidth(),
        _ => Document().Fonts().MeasureString(Text),
    };
    private int GetScaledWidth() { return ComputeWidth(MeasureText(), 1); }
    internal override int ComputeWidth(int a, int b)
    {
        // A zero measurement returns 0 directly and skips the base scaling.
        if (a == 0)
            return 0;

        return base.ComputeWidth(a, b);
    }
    private int MeasureBlankWidth()
    {
        int width;
        bool fullWidth;
        // With placeholders shown, a font that has a U+00A0 glyph measures the non-breaking space.
        // Otherwise the width is the full font size for full-width fonts and half of it for
        // others, so size 20 gives 10.
        if (GetOptions().ShowPlaceholders())
        {
            bool hasNbspGlyph = Document().Fonts().GetFontMatch().GetFont().HasGlyph(0xa0, false);
            fullWidth = Document().Fonts().IsFullWidth();
            width = hasNbspGlyph ? Document().Fonts().MeasureString(ControlChar.NonBreakingSpace) : 
                (fullWidth ? Document().GetFontSize() : Document().GetFontSize() / 2);
        }
        else {
            width = Document().Fonts().MeasureString(ControlChar.BlankText);
        }
        return width;
    }
    private int MeasureAlignmentWidth()
    {
        // Non-standard font names use the width of character 0; standard names give 0.
        if (!FontUtilities.IsStandardFontName(Document().Fonts().GetFontName()))
            return Document().Fonts().GetCharWidth(0);
        return 0;
    }
}
