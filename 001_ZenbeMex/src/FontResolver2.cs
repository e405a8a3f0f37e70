/*
 * Resolves a font name and style into a FontMatch for the document. It walks an ordered chain of
 * lookups in the document's font settings and in its FontInfo list, and it reports each
 * substitution to the document's warning callback at most once per description. The CreateLayout
 * and Build*Descriptor overloads wrap a CreateFontFromFile result in a FontBase, using flags that
 * are fixed or passed through. FindFont tries the direct and near-direct matches;
 * CreateFontFromFile adds the substitution rules and throws when none of them yields a font.
 */
using ZenbeMex;
using ZenbeMex.Fields;
using ZenbeMex.Fonts;
using ZenbeMex.Lists;
using ZenbeMex.Saving;
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Linq;

internal sealed class FontResolver2 : IStyledFontFactory, IFontFactory
{
    [ZenbeMex.XAttr.LinkAttribute]
    private readonly ZenbeMex.Document document;

    /// <summary>
    /// Descriptions of warnings already sent. Clones share this set, because MemberwiseClone copies
    /// the reference.
    /// </summary>
    private readonly UniqueSet<string> reportedWarnings = new UniqueSet<string>();

    /// <summary>
    /// Kept apart from the FallbackSettings of the font settings; the character-based FindFont
    /// reads those, not this field.
    /// </summary>
    private BookmarkIds fallbackSettings = new BookmarkIds();

    internal FontResolver2(ZenbeMex.Document doc)
    {
        document = doc;
    }

    public FontBase CreateLayout(string fontName, float size, System.Drawing.FontStyle style)
    {
        return CreateLayout(fontName, size, style, style, false, false);
    }

    public FontBase BuildDescriptor(string fontName, float size, System.Drawing.FontStyle style, bool option1, bool option2, bool option3)
    {
        return this.BuildFullDescriptor(fontName, size, style, style, false, true, false, option1, option2, option3);
    }

    public FontBase CreateLayout(string fontName, float size, System.Drawing.FontStyle style, System.Drawing.FontStyle fontStyle, bool option1, bool option2)
    {
        return this.BuildFullDescriptor(fontName, size, style, fontStyle, option1, true, option2, false, false, false);
    }

    public FontBase BuildDetailedDescriptor(string fontName, float size, System.Drawing.FontStyle style, System.Drawing.FontStyle fontStyle, bool option1, bool option2, bool option3, bool option4, bool option5)
    {
        return this.BuildFullDescriptor(fontName, size, style, fontStyle, option1, true, option2, option3, option4, option5);
    }

    public FontBase BuildCoreDescriptor(string fontName, float size, System.Drawing.FontStyle style, System.Drawing.FontStyle fontStyle, bool option1, bool option2, bool option3, bool option4)
    {
        return new FontBase(size, style, CreateFontFromFile(fontName, fontStyle), option1, option2, option3, option4);
    }

    public FontBase BuildFullDescriptor(string fontName, float size, System.Drawing.FontStyle style, System.Drawing.FontStyle fontStyle, bool option1, bool option2, bool option3, bool option4, bool option5, bool option6)
    {
        return new FontBase(size, style, CreateFontFromFile(fontName, fontStyle), option1, false, option2, option3, option4, option5, option6);
    }

    public FontMatch FindFont(string fontName, System.Drawing.FontStyle style)
    {
        // A name that fails StringHelper.IsValid yields null before any lookup or warning.
        if (!StringHelper.IsValid(fontName))
        {
            return null;
        }

        this.NoteFontRequest(fontName, style);
        ZenbeMex.Fonts.FontInfo fontInfo = this.FindFontInfo(fontName);
        // First comes a lookup by the requested name and style; a hit here is not reported as a
        // substitution.
        FontMatch match = GetFontSettings().ffuh(fontName, style);
        if (match != null)
        {
            return match;
        }

        // Next comes a style variant of the matching FontInfo entry, which is also not reported.
        match = FindStyledVariant(fontInfo, style);
        if (match != null)
        {
            return match;
        }

        // Last comes the FontInfo's AltName, or an empty string when no entry matched. Only this
        // step warns, with reason AlternativeName.
        string text = fontInfo == null ? string.Empty : fontInfo.AltName;
        match = GetFontSettings().ffuh(text, style);
        if (match != null)
        {
            this.ReportSubstitution(fontName, match, style, ZenbeMex.FontSubstitutionReason.AlternativeName);
            return match;
        }

        return null;
    }

    /// <summary>
    /// Falls through the rules in a fixed order: FindFont, fful, ffuk, the three-argument ffuh, the
    /// three-argument ffui, ffuj, and then the parameterless ffui. The first non-null result wins
    /// and is reported with its own step's reason, so reordering the steps changes which reason
    /// reaches the callback.
    /// </summary>
    public FontMatch CreateFontFromFile(string fontName, System.Drawing.FontStyle style)
    {
        FontMatch match = FindFont(fontName, style);
        if (match != null)
        {
            return match;
        }

        ZenbeMex.Fonts.FontInfo fontInfo = this.FindFontInfo(fontName);
        match = GetFontSettings().fful(fontName, style, fontInfo);
        if (match != null)
        {
            this.ReportSubstitution(fontName, match, style, ZenbeMex.FontSubstitutionReason.FontNameSubstitutionRule);
            return match;
        }

        match = GetFontSettings().ffuk(fontName, style, fontInfo);
        if (match != null)
        {
            this.ReportSubstitution(fontName, match, style, ZenbeMex.FontSubstitutionReason.FontConfigSubstitutionRule);
            return match;
        }

        match = GetFontSettings().ffuh(fontName, style, fontInfo);
        if (match != null)
        {
            this.ReportSubstitution(fontName, match, style, ZenbeMex.FontSubstitutionReason.TableSubstitutionRule);
            return match;
        }

        match = GetFontSettings().ffui(fontName, style, fontInfo);
        if (match != null)
        {
            this.ReportSubstitution(fontName, match, style, ZenbeMex.FontSubstitutionReason.FontInfoSubstitutionRule);
            return match;
        }

        match = GetFontSettings().ffuj(fontName, style, fontInfo);
        if (match != null)
        {
            this.ReportSubstitution(fontName, match, style, ZenbeMex.FontSubstitutionReason.DefaultFontSubstitutionRule);
            return match;
        }

        match = GetFontSettings().ffui();
        if (match != null)
        {
            this.ReportSubstitution(fontName, match, style, ZenbeMex.FontSubstitutionReason.FirstAvailableFont);
            return match;
        }

        // Reached only when every step, including the parameterless ffui, returned null.
        throw new System.InvalidOperationException(StringTable2.Lookup(-2077225315));
    }

    public FontMatch FindFont(FontMatch match, int character, bool flag)
    {
        // Reads FallbackSettings from the current font settings, not from the fallbackSettings
        // field, and passes this resolver to clxc.
        return GetFontSettings().FallbackSettings.ffsr().clxc(match, character, flag, this);
    }

    internal ZenbeMex.Fonts.FontInfo FindFontInfo(string fontName)
    {
        // A linear scan: the first entry whose Name satisfies StringHelper.brpw wins, and null
        // means no entry matched.
        foreach (ZenbeMex.Fonts.FontInfo fontInfo in document.FontInfos)
        {
            if (StringHelper.brpw(fontInfo.Name, fontName))
            {
                return fontInfo;
            }
        }

        return null;
    }

    /// <summary>
    /// When FindFont finds the font, an embedded match returns the requested name and a
    /// non-embedded match returns match.adbr(). Otherwise ffuk, ffuh and ffui are tried on
    /// document.FontSettings; the method returns fontName if any of them hits, or null. This path
    /// never reports a substitution.
    /// </summary>
    internal string GetEmbeddableName(string fontName)
    {
        FontMatch match = FindFont(fontName, System.Drawing.FontStyle.Regular);
        if (match != null)
        {
            if (match.addf().IsEmbedded)
            {
                return fontName;
            }

            return match.adbr();
        }

        // document.FontSettings is checked for null here, unlike in GetFontSettings, which goes
        // through fcvl().
        if (document.FontSettings != null)
        {
            ZenbeMex.Fonts.FontInfo fontInfo = this.FindFontInfo(fontName);
            match = document.FontSettings.ffuk(fontName, System.Drawing.FontStyle.Regular, fontInfo);
            if (match == null)
            {
                match = document.FontSettings.ffuh(fontName, System.Drawing.FontStyle.Regular, fontInfo);
            }

            if (match == null)
            {
                match = document.FontSettings.ffui(fontName, System.Drawing.FontStyle.Regular, fontInfo);
            }
        }

        if (match == null)
        {
            return null;
        }

        return fontName;
    }

    /// <summary>
    /// Relaxes the style one step at a time: the full style, then without Italic, then without
    /// Bold, then Regular, then fontInfo.fftf() with no style. Bold | Italic tries Bold | Italic,
    /// Bold, Italic, then Regular; Bold alone tries Bold twice, then Regular twice. A null fontInfo
    /// returns null.
    /// </summary>
    internal static FontMatch FindStyledVariant(ZenbeMex.Fonts.FontInfo fontInfo, System.Drawing.FontStyle style)
    {
        if (fontInfo == null)
        {
            return null;
        }

        FontMatch match = fontInfo.fftf(style);
        if (match != null)
        {
            return match;
        }

        System.Drawing.FontStyle reducedStyle = (style & ~System.Drawing.FontStyle.Italic);
        match = fontInfo.fftf(reducedStyle);
        if (match != null)
        {
            return match;
        }

        reducedStyle = (style & ~System.Drawing.FontStyle.Bold);
        match = fontInfo.fftf(reducedStyle);
        if (match != null)
        {
            return match;
        }

        match = fontInfo.fftf(System.Drawing.FontStyle.Regular);
        if (match != null)
        {
            return match;
        }

        return fontInfo.fftf();
    }

    private void ReportSubstitution(string fontName, FontMatch match, System.Drawing.FontStyle style, ZenbeMex.FontSubstitutionReason reason)
    {
        // The substitute's own name is noted before any warning is built.
        this.NoteFontRequest(match.adbr(), style);
        // With no callback, no warning is built and the description is not recorded.
        if (!(document.WarningCallback == null))
        {
            ZenbeMex.FontSubstitutionWarningInfo warningInfo = new ZenbeMex.FontSubstitutionWarningInfo(reason, fontName, style, ZenbeMex.Fonts.PhysicalFontInfo.ffvg(match));
            // Deduplicates by Description, so two substitutions with the same description produce
            // only one warning.
            if (!reportedWarnings.ehts(warningInfo.Description))
            {
                reportedWarnings.Add(warningInfo.Description);
                document.WarningCallback.Warning(warningInfo);
            }
        }
    }

    private void NoteFontRequest(string fontName, System.Drawing.FontStyle style)
    {
    }

    internal FontResolver2 Clone()
    {
        // Makes a shallow copy. document and reportedWarnings are shared with the original, while
        // fallbackSettings can be reassigned on each copy through SetFallbackSettings.
        return (FontResolver2)MemberwiseClone();
    }

    internal BookmarkIds GetFallbackSettings()
    {
        return fallbackSettings;
    }

    internal void SetFallbackSettings(BookmarkIds settings)
    {
        fallbackSettings = settings;
    }

    private ZenbeMex.Fonts.FontSettings GetFontSettings()
    {
        // Fetched from the document on every call rather than cached in the resolver.
        return document.fcvl();
    }
}
