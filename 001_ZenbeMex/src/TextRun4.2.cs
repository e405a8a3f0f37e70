using System.Drawing;
using System.Globalization;
using System.Runtime.CompilerServices;
using ZenbeMex.Shaping;

/// <summary>
/// Inline text run in the layout tree. Upper-casing, script detection and East Asian/Western
/// auto-spacing are all derived from the run's raw text and its document settings.
/// </summary>
internal sealed class TextRun4 : LayoutEntity
{
    private string rawText;

    private TextRun4()
    {
    }

    internal TextRun4(string text)
    {
        rawText = text;
    }

    internal TextRun4(string text, CellRole literalTypeHint)
        : this(text)
    {
        SetTextDirection(literalTypeHint);
    }

    internal override int EntityKind => 9217;

    [SpecialName]
    internal override bool IsInline()
    {
        return true;
    }

    /// <summary>
    /// Returns the upper-cased text when the document flag asks for it; rawText itself is never
    /// changed, so turning the flag off restores the original casing.
    /// </summary>
    internal override string Text
    {
        get
        {
            if (Document() != null && Document().dsad())
                return GetUpperText();
            return rawText;
        }
    }

    /// <summary>
    /// Upper-cases with the culture named by the document's language when that name resolves to a
    /// culture, and falls back to invariant upper-casing otherwise.
    /// </summary>
    private string GetUpperText()
    {
        string name = IdentifierLookup.GetPrimaryName(Document().dsas());
        if (StringHelper.IsValid(name))
        {
            CultureInfo cultureInfo = CultureLookup.bebb(name);
            if (cultureInfo != null)
                return rawText.ToUpper(cultureInfo);
        }
        return rawText.ToUpperInvariant();
    }

    internal override CellRole TextDirection
    {
        get
        {
            // The direction is cached in the bit field at mask 3072, shift 10. Zero means "not yet
            // computed", so the first read classifies the first character and stores the result.
            CellRole literalTypeInternal1 = (CellRole)ReadBits(3072, 10);
            if (literalTypeInternal1 == default(CellRole))
            {
                // Text[0] throws on an empty run, so this path needs at least one character.
                CellRole literalTypeInternal2 = hoi.bqvm(Text[0]);
                SetTextDirection(literalTypeInternal2);
                return literalTypeInternal2;
            }
            return literalTypeInternal1;
        }
    }

    private void SetTextDirection(CellRole value)
    {
        WriteBits(3072, 10, (int)value);
    }

    /// <summary>
    /// Merges this run into the previous one when CanMergeWith allows it. The spacing of the
    /// previous run is carried over before the node is replaced, so the merged run keeps it.
    /// </summary>
    internal override bool IsWrappable(bool b)
    {
        if (!CanMergeWith((CharType)1024, b))
            return false;
        TextRun4 previous = GetPrev() as TextRun4;
        GetLayoutOptions().awez(this, previous);
        if (previous != null)
            SetSpacing(previous.GetSpacing());
        ReplaceNode();
        return true;
    }

    internal override UnicodeScript Script => ScriptShapingTable.DetectScript(Text);

    internal void SetText(string text)
    {
        rawText = text;
    }

    internal override bool HasLineAlignment => true;

    internal override int CharCount => GetLayoutOptions().awez(this);

    internal override int TextStart => GetLayoutOptions().awez(this);

    [SpecialName]
    internal override int MeasureText()
    {
        return GetLayoutOptions().awez((LayoutEntity)this);
    }

    private int MeasureRange(int startCharIndex, int endCharIndex)
    {
        return GetLayoutOptions().awez(this, startCharIndex, endCharIndex);
    }

    /// <summary>
    /// Width of the inclusive range startCharIndex..endCharIndex. For example, 2..4 gives count 3,
    /// and end &lt; start - 1 gives 0.
    /// </summary>
    internal int GetRangeWidth(int startCharIndex, int endCharIndex)
    {
        int count = endCharIndex - startCharIndex + 1;
        if (count < 0)
            return 0;
        // A whole-run request reuses the stored width minus the added spacing, so no measurement
        // is done and the spacing is not counted twice.
        if (startCharIndex == 0 && count == CharCount)
            return Width() - GetSpacing();
        int rangeWidth = MeasureRange(startCharIndex, endCharIndex);
        int scaledWidth = ComputeWidth(rangeWidth, count);
        int edgeSpacing = GetEdgeSpacing(startCharIndex) + GetEdgeSpacing(endCharIndex);
        return scaledWidth + edgeSpacing;
    }

    internal override int GetPositionAt(int charIndex)
    {
        // A negative index counts from the end: -1 with CharCount 5 becomes index 4.
        if (charIndex < 0)
            charIndex = CharCount + charIndex;
        int width = GetLayoutOptions().awez((LayoutEntity)this, charIndex);
        return ComputeWidth(width, 1) + GetEdgeSpacing(charIndex);
    }

    internal override char GetCharAt(int charIndex)
    {
        return GetLayoutOptions().awfa((LayoutEntity)this, charIndex);
    }

    [SpecialName]
    internal override int Width()
    {
        // The reported width includes both the auto-space/compression value and the trailing
        // space, so callers that need the pure glyph width must subtract them (see GetRangeWidth).
        return base.Width() + GetSpacing() + GetTrailingSpace();
    }

    [SpecialName]
    internal override Rectangle GetBounds()
    {
        // The bounds are widened only when spacing or a trailing space is present; otherwise the
        // base rectangle is returned unchanged.
        if (!IsSpacingCleared() || !HasNoTrailingSpace())
        {
            Rectangle baseRectangle = base.GetBounds();
            return new Rectangle(baseRectangle.Left, baseRectangle.Top, baseRectangle.Width + GetSpacing() + GetTrailingSpace(), baseRectangle.Height);
        }
        return base.GetBounds();
    }

    [SpecialName]
    internal override bool SupportsCustomSpacing()
    {
        return true;
    }

    internal void NormalizeLanguage()
    {
        if (rawText == StringTable2.Lookup(-2076897292))
            rawText = StringTable2.Lookup(-2076980911);
    }

    internal void ToggleLanguage()
    {
        if (!(rawText == StringTable2.Lookup(-2076844885)))
            return;
        bool matches = NumberingMatcher.MatchesLevel(StringTable2.Lookup(-2076980920)[0], Document().dsbg().cfvr());
        rawText = matches ? StringTable2.Lookup(-2076897292) : StringTable2.Lookup(-2076980920);
    }

    /// <summary>
    /// Lazily computed and cached. A zero result sets flag 512 so it is not recomputed; a non-zero
    /// result is kept in extraData.
    /// </summary>
    internal int GetSpacing()
    {
        if (IsSpacingCleared())
            return 0;
        if (HasExtraData() && extraData.eirv())
            return extraData.eiru();
        int spacing = ComputeSpacing();
        if (spacing == 0)
            SetSpacingCleared(true);
        else
        {
            EnsureExtraData();
            extraData.eirq(spacing);
        }
        return spacing;
    }

    /// <summary>
    /// A zero value is recorded only as the cleared flag. int.MinValue does not allocate extraData;
    /// it is written only if extraData already exists.
    /// </summary>
    internal void SetSpacing(int value)
    {
        if (value == 0)
        {
            SetSpacingCleared(true);
        }
        else
        {
            SetSpacingCleared(false);
            if (value != int.MinValue)
                EnsureExtraData();
            if (!HasExtraData())
                return;
            extraData.eirq(value);
        }
    }

    internal override float GetRatio(MeasureArgs options)
    {
        if (options != MeasureArgs.Spaces || !NeedsAutoSpace())
            return 0.0f;
        // For spaces the ratio is half of the auto-space amount: an auto-space of 30 gives 15.
        return ComputeAutoSpace() / 2f;
    }

    internal void EnsureSpacing()
    {
        if (IsSpacingCleared())
            return;
        int spacing = ComputeSpacing();
        if (spacing != 0)
            SetSpacing(spacing);
        else
            SetSpacingCleared(true);
    }

    private bool IsSpacingCleared()
    {
        return TestFlag((ushort)512);
    }

    private void SetSpacingCleared(bool value)
    {
        SetFlag((ushort)512, value);
    }

    internal override bool HasDoubleStart
    {
        get
        {
            return aqxa() != null && dejv().eedu() && IsTableCell();
        }
    }

    internal override bool HasDoubleEnd
    {
        get
        {
            if (aqxa() == null)
                return false;
            if (dejv().eedu())
            {
                if (!IsTableCell() || StartsWithSpecialChar() || !HasFullScale())
                    return Document().dsbl();
            }
            return true;
        }
    }

    private bool HasFullScale()
    {
        // Compares against 0.9 stored as a float, so a scale of exactly 0.9f counts as full scale.
        return Document().dsbg().cfwq() >= 0.899999976158142;
    }

    private bool StartsWithSpecialChar()
    {
        if (!dejv().eedu())
            return false;
        return dhh.aufs(Text[0]);
    }

    internal override bool IsFloating
    {
        get
        {
            return GetFontKind() == (CharType)5121;
        }
    }

    /// <summary>
    /// Net spacing equals the auto-space added at a script boundary minus the compression between
    /// runs. The result may be negative.
    /// </summary>
    private int ComputeSpacing()
    {
        int spacing = 0;
        if (NeedsAutoSpace())
            spacing += ComputeAutoSpace();
        if (NeedsSpaceBetween())
            spacing -= GetCompression();
        return spacing;
    }

    private int ComputeAutoSpace()
    {
        bool useFullScale = aqxa() != null && dejv().eedu();
        int glyphScalingHor = UnitConverter.dpsf(Document().dsbg().cfvw());
        // The scale is forced to 1 for table cells or in full-scale mode. The sum is divided by 4:
        // for example, 100 * 0.8 + 20 gives (80 + 20) / 4 = 25.
        float scale = IsTableCell() | useFullScale ? 1f : Document().dsbg().cfwq();
        int fontFactor = (useFullScale ? 2 : 1) * Document().dsay();
        return (int)((glyphScalingHor * scale + fontFactor) / 4f);
    }

    private bool NeedsAutoSpace()
    {
        if (IsFloating || !IsAutoSpaceEnabled() || GetLine() == null)
            return false;
        LayoutEntity next = GetAdjacentRun();
        // Auto-space needs a non-empty neighbouring run, and it is skipped when both runs are
        // table cells.
        if (next == null || !StringHelper.IsValid(next.Text) || IsTableCell() && next.IsTableCell())
            return false;
        // Text[Text.Length - 1] assumes a non-empty run.
        return IsScriptBoundary(Text[Text.Length - 1], next.Text[0], GetBlockOwner().dynu().dden(), GetBlockOwner().dynu().ddeo());
    }

    private int GetCompression()
    {
        return Document().dsbg().cfwk();
    }

    internal bool NeedsSpaceBetween()
    {
        if (!Document().drzu() || !IsAutoSpaceEnabled() || !aqwz().elbl().dejv().eedv())
            return false;
        // An empty run would throw here.
        char lastChar = Text[Text.Length - 1];
        if (dhh.aufs(lastChar))
            return false;
        dhh.dhk lastClass = dhh.aufm(lastChar, GetLevel());
        if (lastClass != dhh.dhk.Neutral)
        {
            LayoutEntity next = GetAdjacentRun();
            if (next == null)
                return false;
            if (!next.Document().drzu())
                return false;
            if (!LanguageTests.IsCjkLanguage(next.GetLevel()) && GetBlockOwner().dynu().ddem())
                return false;
            if (!Document().dsbg().cfwt() || !next.Document().dsbg().cfwt())
                return false;
            if (!Document().dsbg().cfwu() && dhh.aufu(lastChar))
                return false;
            char firstChar = next.Text[0];
            if (!next.Document().dsbg().cfwu() && dhh.aufu(firstChar))
                return false;
            if (dhh.aufs(firstChar))
                return false;
            dhh.dhk firstClass = dhh.aufm(firstChar, next.GetLevel());
            // Spacing between runs applies for L followed by any non-neutral class, and for Weak
            // or R followed by Weak. Every other pairing returns false.
            if (lastClass == dhh.dhk.L && firstClass != dhh.dhk.Neutral)
                return true;
            if (lastClass == dhh.dhk.Weak || lastClass == dhh.dhk.R)
            {
                if (firstClass == dhh.dhk.Weak)
                    return true;
            }
        }
        return false;
    }

    private LayoutEntity GetAdjacentRun()
    {
        // Depending on the line flag the neighbour comes from the first child or from the previous
        // node. Only another run of this kind (9217) counts.
        LayoutEntity adjacent = NodeNavigator2.bzdh(GetLine().aqwy() ? GetFirstChild() : GetPrev());
        if (adjacent == null || adjacent.EntityKind != 9217)
            return null;
        return adjacent;
    }

    internal bool HasPendingKern()
    {
        return NeedsAutoSpace() && !IsSpacingCleared();
    }

    /// <summary>
    /// The leading space is reset to the int.MinValue sentinel and spacing is recomputed before the
    /// base layout reset.
    /// </summary>
    internal override void ResetLayout()
    {
        SetLeadingSpace(int.MinValue);
        EnsureSpacing();
        base.ResetLayout();
    }

    internal int GetTrailingSpace()
    {
        if (HasExtraData() && extraData.eisb())
            return extraData.eisa();
        return 0;
    }

    internal void SetLeadingSpace(int value)
    {
        if (value != int.MinValue)
            EnsureExtraData();
        if (!HasExtraData())
            return;
        extraData.eirw(value);
    }

    private bool HasNoTrailingSpace()
    {
        return GetTrailingSpace() == 0;
    }

    private bool IsAutoSpaceEnabled()
    {
        if (aqxa() != null)
            return dejv().eedp();
        return false;
    }

    /// <summary>
    /// The result is true only when exactly one of the two characters satisfies aufo, and the other
    /// character is neutral (with ltrRight) or a digit (with rtlRight).
    /// </summary>
    private static bool IsScriptBoundary(char c1, char c2, bool ltrRight, bool rtlRight)
    {
        if (!ltrRight && !rtlRight)
            return false;
        bool firstMatches = dhh.aufo(c1);
        bool secondMatches = dhh.aufo(c2);
        if (firstMatches == secondMatches)
            return false;
        char matching = firstMatches ? c1 : c2;
        char other = c1 == matching ? c2 : c1;
        if (dhh.aufr(other) || dhh.auft(matching))
            return false;
        if (ltrRight && CharClassifier.IsNeutral(other))
            return true;
        return rtlRight && CharClassifier.IsDigit(other);
    }

    internal bool HasSameFontClass(int charIndex)
    {
        return UnitConverter.dpsf(Document().dsbg().cfvr(charIndex)) == UnitConverter.dpsf(Document().dsbg().cfvw());
    }
}
