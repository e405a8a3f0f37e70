/*
 * Text run node that keeps its own string and derives display text, language, widths and inter-run
 * spacing from format data reached through fasd(), azwk() and bjut(). Width is built in layers:
 * the base width, plus a leading width, plus a trailing width. The leading width is the spacing
 * toward the next run of the same kind minus a compression amount. Both extra widths are cached in
 * faqf when fasx() allows it, and flag 512 records a leading width of zero so it is not
 * recomputed. Neighbour checks only ever look at the adjacent run with the same NodeKind.
 */
using System;
using System.Drawing;
using ZenbeMex.Shaping;

internal sealed class TextRun4 : IRunCollection
{
    private string text;

    private TextRun4()
    {
    }

    internal TextRun4(string text)
    {
        this.text = text;
    }

    internal TextRun4(string text, uui languageId) : this(text) => this.SetLanguageId(languageId);

    internal override int NodeKind => 9217;

    internal override bool IsComposite() => true;

    internal override string DisplayText
    {
        get
        {
            // When the format reports drzp(), the run shows uppercased text. The stored text keeps
            // its casing, so SetText and the comparisons in NormalizeText still see the original.
            if (fasd() != null && (fasd().drzp()))
            {
                return ToUpperForLocale();
            }
            return text;
        }
    }

    private string ToUpperForLocale()
    {
        // The culture name comes from the format's dsae() value. An empty name, or a culture
        // CultureLoader cannot load, falls back to invariant uppercasing.
        string cultureName = CodePageMap.exwh(fasd().dsae());
        if (TextUtilities.HasContent(cultureName))
        {
            System.Globalization.CultureInfo culture = CultureLoader.bbvt(cultureName);
            if (culture != null)
            {
                return text.ToUpper(culture);
            }
        }
        return text.ToUpperInvariant();
    }

    internal override uui LanguageId
    {
        get
        {
            // Zero means no language is set yet. The first character of DisplayText then picks one
            // through sad.dvvs, and it is stored so later reads skip the lookup. An empty
            // DisplayText would throw on index 0.
            uui languageId = (uui)farc(3072, 10);
            if ((int)languageId == 0)
            {
                languageId = sad.dvvs(DisplayText[0]);
                this.SetLanguageId(languageId);
            }
            return languageId;
        }
    }

    /// <summary>
    /// Writes the same faqm(3072, 10) slot that the LanguageId getter reads with farc.
    /// </summary>
    private void SetLanguageId(uui languageId) => this.faqm(3072, 10, (int)languageId);

    internal override bool TrySetFlag(bool value)
    {
        // Returns false without touching any neighbour when the base flag update for ncz.TextSpan
        // fails.
        if (!base.faqm(ncz.TextSpan, value))
        {
            return false;
        }

        TextRun4 previous = farv() as TextRun4;
        // Registers this run against its previous sibling before copying that sibling's leading
        // width; farg() runs last.
        fatj().aenj(this, previous);

        if (previous != null)
        {
            this.SetLeadingWidth(previous.LeadingWidth());
        }

        farg();
        return true;
    }

    internal override UnicodeScript ScriptKind => qdr.dojo(DisplayText);

    internal void SetText(string value) => text = value;

    internal override bool AllowsLineBreak => true;

    internal override int CharCount => fatj().aenj(this);

    internal override int CharOffset => fatj().aenj(this);

    internal override int StartPosition() => fatj().aenj((IRunCollection)this);

    private int MeasureRange(int start, int end) => fatj().aenj(this, start, end);

    internal int GetWidthBetween(int start, int end)
    {
        // The range is inclusive: start 2 and end 4 give length 3. Only a negative length returns
        // 0; an end one below start gives length 0 and is still measured.
        int length = end - start + 1;
        if (length < 0)
            return 0;

        // A range covering the whole run reuses TotalWidth but drops LeadingWidth, so the
        // inter-run spacing is not counted as part of the characters.
        if (start == 0 && length == CharCount)
            return TotalWidth() - LeadingWidth();
            
        int width = MeasureRange(start, end);
        int width2 = akaq(width, length);
        // Adds the faqh adjustments at both end positions to the akaq-scaled measure.
        int kerningOffsetsWidth = faqh(start) + faqh(end);
        return width2 + kerningOffsetsWidth;
    }

    internal override int MeasureCharacterAt(int index)
    {
        // A negative index counts from the end: index -1 with CharCount 5 becomes 4.
        if (index < 0)
        {
            index = CharCount + index;
        }
        int width = fatj().aenj((IRunCollection)this, index);
        return akaq(width, 1) + faqh(index);
    }

    internal override char GetCharAt(int index) => fatj().aenk((IRunCollection)this, index);

    internal override int TotalWidth() => base.TotalWidth() + LeadingWidth() + TrailingWidth();

    internal override Rectangle Bounds()
    {
        // Widening is needed only when either extra width is non-zero. It extends the right edge
        // by both widths.
        if (!(HasNoLeadingWidth() && HasNoTrailingWidth()))
        {
            Rectangle bounds = base.Bounds();
            return new Rectangle(bounds.Left, bounds.Top, bounds.Width + LeadingWidth() + TrailingWidth(), bounds.Height);
        }
        return base.Bounds();
    }

    internal override bool IsEditable() => true;

    internal void NormalizeText()
    {
        // Replaces one fixed StringTable value with another; any other text is left alone.
        if (text == StringTable.cgza(1247030383))
        {
            text = StringTable.cgza(1246947460);
        }
    }

    internal void ResolveLocaleText()
    {
        // Only a matching text is changed. It becomes one of two StringTable values, chosen by
        // kxm.clvn from the first character of the second value and the format's ejko() value.
        if (text == StringTable.cgza(1247084107))
        {
            bool isSupported = kxm.clvn(StringTable.cgza(1246947443)[0], fasd().dsas().ejko());
            text = isSupported ? StringTable.cgza(1247030383) : StringTable.cgza(1246947443);
        }
    }

    internal int LeadingWidth()
    {
        // Checks run in this order: the zero flag short-circuits, then a cached value in faqf is
        // used when present, and only otherwise is the width computed and saved.
        if (HasNoLeadingWidth())
        {
            return 0;
        }
        if (fasx() && faqf.dfuk())
        {
            return faqf.dfuj();
        }
        int width = ComputeLeadingWidth();
        // A computed zero sets the flag instead of caching, so later calls return 0 at once until
        // the flag is cleared.
        if (width == 0)
        {
            this.SetNoLeadingWidth(true);
        }
        else
        {
            this.fasg();
            faqf.dfuf(width);
        }
        return width;
    }

    internal void SetLeadingWidth(int width)
    {
        if (width == 0)
        {
            this.SetNoLeadingWidth(true);
            return;
        }
        
        this.SetNoLeadingWidth(false);
        // int.MinValue skips the fasg() call but is still stored in faqf when fasx() holds.
        if (width != int.MinValue)
        {
            this.fasg();
        }
        if (fasx())
        {
            faqf.dfuf(width);
        }
    }

    internal override float GetKerning(mc side)
    {
        // Only the leading side gets spacing, and only half of it: a spacing width of 12 yields 6.
        if (side != mc.Leading || !NeedsSpacing())
        {
            return 0f;
        }
        return ComputeSpacingWidth() / 2f;
    }

    internal void UpdateLeadingWidth()
    {
        // Recomputes only while the zero flag is clear. A non-zero result goes through
        // SetLeadingWidth so it is cached the same way LeadingWidth caches it.
        if (!HasNoLeadingWidth())
        {
            int width = ComputeLeadingWidth();
            if (width != 0)
            {
                this.SetLeadingWidth(width);
                return;
            }
            this.SetNoLeadingWidth(true);
        }
    }

    private bool HasNoLeadingWidth() => base.faqm((ushort)512);

    private void SetNoLeadingWidth(bool value) => base.faqm((ushort)512, value);

    internal override bool CanShapeWithNext => azwk() != null && bjut().dldr() && fasr();

    internal override bool NeedsShaping
    {
        get
        {
            if (azwk() == null)
            {
                return false;
            }
            if (bjut().dldr())
            {
                // With bjut().dldr() on, a run that is not fasr(), starts with a break character,
                // or is scaled below 0.9 defers to the format's dsax(). Every other run with
                // azwk() present needs shaping.
                if (!fasr() || StartsWithBreakChar() || !IsNearFullScale())
                {
                    return fasd().dsax();
                }
            }
            return true;
        }
    }

    private bool IsNearFullScale() => fasd().dsas().ejln() >= 0.9f;

    private bool StartsWithBreakChar()
    {
        if (!bjut().dldr())
        {
            return false;
        }
        return dhi.arzc(DisplayText[0]);
    }

    internal override bool IsSymbolRun => akas() == ncz.SymbolSpan;

    private int ComputeLeadingWidth()
    {
        // Spacing and compression are independent: spacing 12 with compression 3 gives 9, and
        // compression alone makes the width negative.
        int width = 0;
        if (NeedsSpacing())
        {
            width += ComputeSpacingWidth();
        }
        if (CanMergeWithNeighbor())
        {
            width -= GetCompressionWidth();
        }
        return width;
    }

    private int ComputeSpacingWidth()
    {
        bool isShaped = azwk() != null && bjut().dldr();
        int fontSize = PointConverter.dotc(fasd().dsas().ejkt());
        // Scale is forced to 1 for fasr() or shaped runs; otherwise the format's ejln() scale
        // applies. Shaped runs double the dsak() spacing.
        float scale = (fasr() | isShaped) ? 1f : fasd().dsas().ejln();
        int spacing = (isShaped ? 2 : 1) * fasd().dsak();
        // One quarter of scaled size plus spacing, truncated: fontSize 40, scale 1 and spacing 8
        // give (40 + 8) / 4 = 12.
        return (int)(((float)fontSize * scale + (float)spacing) / 4f);
    }

    private bool NeedsSpacing()
    {
        // No spacing applies to symbol runs, without layout options, or without didd(). None
        // applies either when the next same-kind run is missing or empty, or when both runs are
        // fasr().
        if (IsSymbolRun || !HasLayoutOptions() || didd() == null)
        {
            return false;
        }
        IRunCollection next = GetNextRun();
        if (next == null || !TextUtilities.HasContent(next.DisplayText) || (fasr() && next.fasr()))
        {
            return false;
        }
        // Compares this run's last character with the next run's first, under the two rules taken
        // from fary().dnge().
        return NeedsSpaceBetween(DisplayText[DisplayText.Length - 1], next.DisplayText[0], fary().dnge().bhzq(), fary().dnge().bhzr());
    }

    private int GetCompressionWidth() => fasd().dsas().ejlh();

    internal bool CanMergeWithNeighbor()
    {
        // Compression needs drzg() on this run, the layout options and the embm() option. A last
        // character flagged by dhi.arzc, or of break class dhm, blocks it.
        if (!fasd().drzg() || !HasLayoutOptions() || !acsi().embm().bjut().dlds())
        {
            return false;
        }
        char lastChar = DisplayText[DisplayText.Length - 1];
        if (dhi.arzc(lastChar))
        {
            return false;
        }
        dhi.dhl breakClass = dhi.aryw(lastChar, faqn());
        if (breakClass != dhi.dhl.dhm)
        {
            IRunCollection next = GetNextRun();
            if (next == null)
            {
                return false;
            }
            if (!next.fasd().drzg())
            {
                return false;
            }
            if (!vfj.enad(next.faqn()) && fary().dnge().bhzp())
            {
                return false;
            }
            if (!fasd().dsas().ejlq() || !next.fasd().dsas().ejlq())
            {
                return false;
            }
            if (!fasd().dsas().ejlr() && dhi.arze(lastChar))
            {
                return false;
            }
            char firstChar = next.DisplayText[0];
            if (!next.fasd().dsas().ejlr() && dhi.arze(firstChar))
            {
                return false;
            }
            if (dhi.arzc(firstChar))
            {
                return false;
            }
            dhi.dhl nextBreakClass = dhi.aryw(firstChar, next.faqn());
            // Only two class pairs compress: dhn followed by anything but dhm, or dho or dhp
            // followed by dho.
            if (breakClass == dhi.dhl.dhn && nextBreakClass != dhi.dhl.dhm)
            {
                return true;
            }
            if (breakClass == dhi.dhl.dho || breakClass == dhi.dhl.dhp)
            {
                if (nextBreakClass == dhi.dhl.dho)
                {
                    return true;
                }
            }
        }
        return false;
    }

    private IRunCollection GetNextRun()
    {
        // didd().azwj() decides whether the neighbour is farz() or farv(). A neighbour of a
        // different NodeKind counts as none, so spacing never crosses into other node types.
        IRunCollection next = NodeCursor.dtrp(didd().azwj() ? farz() : farv());
        
        if (next == null || next.NodeKind != NodeKind)
        {
            return null;
        }
        return next;
    }

    internal bool ShouldDrawKerning()
    {
        // Spacing is drawn only when it is needed and the leading width has not been recorded as
        // zero.
        return NeedsSpacing() && !HasNoLeadingWidth();
    }

    internal override void ResetMetrics()
    {
        // The trailing width is cleared with int.MinValue before the leading width is recomputed,
        // and both happen before the base reset.
        SetTrailingWidth(int.MinValue);
        UpdateLeadingWidth();
        base.ResetMetrics();
    }

    internal int TrailingWidth()
    {
        // Reads the cached trailing width only when fasx() holds and faqf reports one. Otherwise
        // it returns 0, which also makes HasNoTrailingWidth true.
        if (fasx() && faqf.dfuq())
        {
            return faqf.dfup();
        }
        return 0;
    }

    internal void SetTrailingWidth(int width)
    {
        if (width != int.MinValue)
        {
            this.fasg();
        }
        if (fasx())
        {
            faqf.dful(width);
        }
    }

    private bool HasNoTrailingWidth() => TrailingWidth() == 0;

    private bool HasLayoutOptions() => azwk() != null && bjut().dldm();
    
    private static bool NeedsSpaceBetween(char left, char right, bool firstRule, bool secondRule)
    {
        // Spacing needs at least one rule on and exactly one of the two characters passing
        // dhi.aryy. For example, if only the left passes, the right must fail arzb and the left
        // must fail arzd. The right must then pass apeh under firstRule or apef under secondRule.
        if (!firstRule && !secondRule)
        {
            return false;
        }
        bool leftMatches = dhi.aryy(left);
        bool rightMatches = dhi.aryy(right);
        if (leftMatches == rightMatches)
        {
            return false;
        }
        char matchingChar = leftMatches ? left : right;
        char otherChar = (left == matchingChar) ? right : left;
        if (dhi.arzb(otherChar))
        {
            return false;
        }
        if (dhi.arzd(matchingChar))
        {
            return false;
        }
        if (firstRule && CharClassifier.apeh(otherChar))
        {
            return true;
        }
        if (secondRule && CharClassifier.apef(otherChar))
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// True when PointConverter.dotc gives the same integer for ejko(index) and for the run-wide
    /// ejkt() value.
    /// </summary>
    internal bool IsSameScriptAt(int index) => PointConverter.dotc(fasd().dsas().ejko(index)) == PointConverter.dotc(fasd().dsas().ejkt());
}
