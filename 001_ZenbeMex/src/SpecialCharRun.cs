/*
 * Lays out one special character identified by a numeric code, which picks its display text, its
 * measured width and its break behaviour. Width is computed lazily through CachedWidth, with
 * int.MinValue marking a width not yet measured. ComputeWidth adds the indents only when
 * widthCache is 0. IsBreakable and IsTrailingBreak first require a container; the other answers
 * read the span's font and the layout options directly.
 */
using System;
using ZenbeMex;

internal sealed class SpecialCharRun : LayoutNode11
{
    internal SpecialCharRun(int specialCharType)
    {
        charCode = specialCharType;

        // Code 11799 starts with a cached width of zero instead of a measured one.
        if (specialCharType == 11799)
            CachedWidth = 0;
    }

    internal override int CharCode
    {
        get { return charCode; }
    }

    internal override int LeadingCount
    {
        get { return 1; }
    }

    internal override int TrailingCount
    {
        get { return 1; }
    }

    internal override string Text
    {
        get { return GetCharText(); }
    }

    internal override bool IsNotLineBreak
    {
        get
        {
            return !(CharCode == 10785);
        }
    }

    internal int ComputeWidth()
    {
        // When widthCache is 0, the width is the scaled symbol width plus the left and right
        // indents; any other value uses GetFixedWidth.
        if (widthCache == 0)
        {
            return GetScaledWidth() + GetLeftIndent() + GetRightIndent();
        }
        else
        {
            return GetFixedWidth();
        }
    }

    internal override int CachedWidth
    {
        get
        {
            // The first read stores the scaled symbol width, so later reads skip measuring.
            if (int.MinValue == widthCache)
                widthCache = GetScaledWidth();

            return widthCache;
        }
    }

    internal override LayoutNode11 Clone()
    {
        LayoutNode11 newElement = new SpecialCharRun(CharCode);
        CopyTo(newElement);
        return newElement;
    }

    internal override bool IsBreakable
    {
        get
        {
            // Needs a container, expanded layout options, and a font with glyphs that includes the
            // first char of Text; Text throws for unknown codes.
            return GetContainer() != null &&
                GetLayoutOptions().IsExpanded() &&
                GetSpan().GetFont().HasGlyphs() &&
                GetSpan().GetFont().HasGlyph((int)Text[0]);
        }
    }

    internal override bool IsTrailingBreak
    {
        get
        {
            // Without a container the answer is false; otherwise collapsed options or code 10782
            // make it true.
            if (GetContainer() == null)
                return false;
            return !GetLayoutOptions().IsExpanded() || CharCode == 10782;
        }
    }

    internal override bool IsSpecialSpace
    {
        get
        {
            return CharCode == 10782 &&
                GetLayoutOptions().IsEndOfParagraph();
        }
    }

    private string GetCharText()
    {
        // Codes 9238 and 11799 share a text, as do 9747 and 10785.
        switch (CharCode)
        {
            case 9238:
            case 11799:
                return StringTable.GetString(1247037317);

            case 9250:
                return StringTable.GetString(1246832505);

            case 11284:
                return StringTable.GetString(1246947626);

            case 11285:
                return StringTable.GetString(1247237008);

            case 10768:
                return StringTable.GetString(1246947617);

            case 10769:
                return StringTable.GetString(1246947608);

            case 10770:
                return StringTable.GetString(1246947607);

            case 10782:
                return StringTable.GetString(1246947598);

            case 10783:
                return StringTable.GetString(1246947589);

            case 10784:
                return StringTable.GetString(1246948180);

            case 9747:
            case 10785:
                return ControlChar.DefaultMark;

            case 9752:
                return StringTable.GetString(1246947580);

            case 9753:
                return StringTable.GetString(1246947563);

            case 9251:
                TextRunProperties thisFont = GetSpan().GetFont().GetRunProperties();
                // Code 9251 uses the alternate break mark only inside a table, with a non-symbolic
                // renderer and span flag 17 set.
                if (!GetLayoutOptions().IsInTable() || thisFont.GetRenderer().IsSymbolic() || !BitFlags.HasFlag(GetSpan().GetFlags(), 17))
                    return ControlChar.BreakMark;
                else
                    return ControlChar.AlternateBreakMark;

            default:
                // Any unlisted code throws here, which also reaches Text, IsBreakable and the
                // default width measurement.
                throw new System.InvalidOperationException(StringTable.GetString(1246947554));
        }
    }

    internal override int GetSymbolWidth()
    {
        // Codes 10768 and 10769 are measured with the texts that codes 11284 and 11285 display.
        switch (CharCode)
        {
            case 10768:
                return GetSpan().GetFont().MeasureString(StringTable.GetString(1246947626));

            case 10769:
                return GetSpan().GetFont().MeasureString(StringTable.GetString(1247237008));

            case 10770:
                // Integer division truncates, so a measured 42 gives 10.
                return GetSpan().GetFont().MeasureString(StringTable.GetString(1246947626)) / 4;

            case 9747:
                return GetTabWidth();

            // These four codes never take width.
            case 9752:
            case 9753:
            case 10783:
            case 10784:
                return 0;

            case 10785:
                return GetLineBreakWidth();

            default:
                return GetSpan().GetFont().MeasureString(Text);
        }
    }

    private int GetScaledWidth()
    {
        return ScaleWidth(GetSymbolWidth(), 1);
    }

    internal override int ScaleWidth(int width, int factor)
    {
        // Zero width returns zero without the base scaling.
        if (width == 0)
            return 0;

        return base.ScaleWidth(width, factor);
    }

    private int GetTabWidth()
    {
        bool hasGlyphs;
        int tabWidth;
        // At the end of a paragraph, a font with a glyph for char 160 measures the non-breaking
        // space. Otherwise the span's space width is used, halved with truncation when the font
        // has no glyphs, so 9 becomes 4. Everywhere else the default mark is measured.
        if (GetLayoutOptions().IsEndOfParagraph())
        {
            bool hasNonBreakingSpace = GetSpan().GetFont().GetRunProperties().GetGlyphs().Contains(160, false);
            hasGlyphs = GetSpan().GetFont().HasGlyphs();
            if (hasNonBreakingSpace)
            {
                tabWidth = GetSpan().GetFont().MeasureString(ControlChar.NonBreakingSpace);
            }
            else
            {
                tabWidth = hasGlyphs ? GetSpan().GetSpaceWidth() : GetSpan().GetSpaceWidth() / 2;
            }
        }
        else
        {
            tabWidth = GetSpan().GetFont().MeasureString(ControlChar.DefaultMark);
        }
        return tabWidth;
    }

    private int GetLineBreakWidth()
    {
        // Returns the width of the font's first char when its text is not empty, and 0 otherwise.
        if (!CharEscaper.IsEmpty(GetSpan().GetFont().GetText()))
            return GetSpan().GetFont().GetCharWidth(0);

        return 0;
    }

    private readonly int charCode;
}
