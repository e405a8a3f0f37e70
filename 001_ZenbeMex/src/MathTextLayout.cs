/*
 * Lays out one leaf run of math text as positioned shapes. LayoutContent normalizes the string,
 * which can rewrite comma and U+2061 runs and trim leading spaces from following text siblings,
 * then sets the text orientation and may remap every character for the Symbol font. LayoutText
 * then walks the characters, picking a font for each one and either buffering same-font runs or
 * drawing single glyphs. Most drawn pieces go through PlaceShape, which advances the shared penX
 * and penHeight. FinishLayout turns those into bounds and a baseline and, inside n-ary, fraction,
 * script, function, delimiter or radical ancestors, shifts the box by the extents that ExtendPen
 * collected.
 */
using System.Drawing;

internal partial class MathTextLayout : FormFieldBase
{
    // x-coord of the right end of the pen after laying out the text
    private float contentWidth;
    // y-coord of the lower end of the pen after laying out the text
    private float contentHeight;
    /// <summary>
    /// Filled in by GetPreviousSibling on its first successful lookup and reused afterwards. A null
    /// value sends every call back to the parent's child list.
    /// </summary>
    [ZenbeMex.XAttr.xzi]
    private FormFieldBase previousSibling;
    /// <summary>
    /// Filled in by GetNextSibling the same way, so a sibling found once is never looked up again.
    /// </summary>
    [ZenbeMex.XAttr.xzi]
    private FormFieldBase nextSibling;
    // The text that this object represents
    private string mathText;
    /// <summary>
    /// Read from the style bag in the constructor. Together with extentUnit, it is passed to
    /// GlyphClassifier.entf whenever characters are remapped for the Symbol font.
    /// </summary>
    private readonly FontSlant fontStyle;
    private readonly ExtentUnit extentUnit;
    /// <summary>
    /// When set, ConvertToSymbolFont leaves the text untouched and GetFontNameForChar skips its
    /// forced "Symbol" choice. isLiteral also blocks the "Symbol" fallback font and enables the
    /// subscript baseline branch in GetBaselineOffset.
    /// </summary>
    private readonly bool isLiteral;
    private readonly bool isNormalText;
    /// <summary>
    /// Set by MeasureWithPrevious. When true, PlaceShape adds charSpacing to penX before every
    /// shape. A following sibling subtracts that amount again when it measures its own gap.
    /// </summary>
    private bool isSpaceAdjusted;
    /// <summary>
    /// Running horizontal pen position inside this element, starting from the field default of
    /// zero. Each placed shape, spacing step and padding adds to it, and FinishLayout uses the
    /// final value as the box width.
    /// </summary>
    private float penX;
    /// <summary>
    /// Height of the laid-out text as last computed by GetLayoutHeight, and possibly raised by
    /// AdjustEastAsianRect. FinishLayout uses it as the box height.
    /// </summary>
    private float penHeight;
    /// <summary>
    /// Computed at the start of LayoutText. It is the fallback spacing in ApplyCorrection and the
    /// unit of the extra advance controlled by isSpaceAdjusted.
    /// </summary>
    private float charSpacing;
    /// <summary>
    /// Set by InitTextOrientation before any drawing. PlaceShape rotates a shape by -90 degrees
    /// only for the two far-east orientations.
    /// </summary>
    private ZenbeMex.TextOrientation textOrientation;
    /// <summary>
    /// Font of the characters currently held in buffer. Every character's font is compared with it,
    /// so a change flushes the old run before switching.
    /// </summary>
    private string currentFontName;
    /// <summary>
    /// Set by MeasureExtents when a character is measured with font-run metrics. FinishLayout then
    /// drops the overhang from its upward shift.
    /// </summary>
    private bool usesFontMetrics;
    private TextRunProperties currentFont;
    /// <summary>
    /// Both saved flags are captured by CreateDocument before it clears the options, and are
    /// written back by RestoreCompatibility on the same document.
    /// </summary>
    private bool savedBalanceWidth;
    private bool savedNoSpaceRaiseLower;

    /// <summary>
    /// Matches runs made of commas, U+2061 characters or a mix of both. NormalizeText uses it to
    /// turn U+2061 into commas, and MergeFunctionSeparators uses it as one of its merge conditions.
    /// </summary>
    private readonly System.Text.RegularExpressions.Regex separatorRegex =
        new System.Text.RegularExpressions.Regex("[,\x2061]+");

    /// <summary>
    /// Anchored at the start of the string: it matches text beginning with a parenthesized run of
    /// ASCII letters, such as "(ab)" in "(ab)c".
    /// </summary>
    private readonly System.Text.RegularExpressions.Regex parenthesizedWordRegex =
        new System.Text.RegularExpressions.Regex("^\\([a-zA-Z]+\\)");

    /// <summary>
    /// Matches each U+2063. Inside scripts, and inside fractions under a math group, NormalizeText
    /// replaces every match with CommaText.
    /// </summary>
    private readonly System.Text.RegularExpressions.Regex invisibleSeparatorRegex =
        new System.Text.RegularExpressions.Regex("\x2063");

    /// <summary>
    /// Holds pending characters in currentFontName until Flush draws them. DrawConvertedChar also
    /// borrows it for a single remap and empties it right away, so nothing leaks into later runs.
    /// </summary>
    private readonly System.Text.StringBuilder buffer = new System.Text.StringBuilder();

    /// <summary>
    /// The four style values are unboxed by numeric key. A missing or differently typed value makes
    /// the cast throw here, before any layout happens.
    /// </summary>
    internal MathTextLayout(MathContext layoutEnvironment, string text, PropertyBag4 style)
        : base(layoutEnvironment, style)
    {
        mathText = text;
        fontStyle = (FontSlant)style.eeky( 730);
        extentUnit = (ExtentUnit)style.eeky( 720);
        isLiteral = (bool)style.eeky( 710);
        isNormalText = (bool)style.eeky( 700);
    }

    /// <summary>
    /// Ancestor-type suffixes matched by EndsWith against GetAncestorTypes in FinishLayout. Each
    /// array lists the outer type first; for example, NaryArgumentPath matches any path that ends
    /// in NAry followed by Argument.
    /// </summary>
    private static readonly ZenbeMex.Math.MathObjectType[] NaryPath = new ZenbeMex.Math.MathObjectType[]
    {
        ZenbeMex.Math.MathObjectType.NAry
    };

    private static readonly ZenbeMex.Math.MathObjectType[] NaryArgumentPath = new ZenbeMex.Math.MathObjectType[]
    {
        ZenbeMex.Math.MathObjectType.NAry,
        ZenbeMex.Math.MathObjectType.Argument
    };

    private static readonly ZenbeMex.Math.MathObjectType[] FunctionNamePath = new ZenbeMex.Math.MathObjectType[]
    {
        ZenbeMex.Math.MathObjectType.Function,
        ZenbeMex.Math.MathObjectType.FunctionName
    };

    private static readonly ZenbeMex.Math.MathObjectType[] FunctionArgumentPath = new ZenbeMex.Math.MathObjectType[]
    {
        ZenbeMex.Math.MathObjectType.Function,
        ZenbeMex.Math.MathObjectType.Argument
    };

    private static readonly ZenbeMex.Math.MathObjectType[] NumeratorPath = new ZenbeMex.Math.MathObjectType[]
    {
        ZenbeMex.Math.MathObjectType.Fraction,
        ZenbeMex.Math.MathObjectType.Numerator
    };

    private static readonly ZenbeMex.Math.MathObjectType[] DenominatorPath = new ZenbeMex.Math.MathObjectType[]
    {
        ZenbeMex.Math.MathObjectType.Fraction,
        ZenbeMex.Math.MathObjectType.Denominator
    };

    private static readonly ZenbeMex.Math.MathObjectType[] NarySuperscriptPath = new ZenbeMex.Math.MathObjectType[]
    {
        ZenbeMex.Math.MathObjectType.NAry,
        ZenbeMex.Math.MathObjectType.SuperscriptPart
    };

    private static readonly ZenbeMex.Math.MathObjectType[] NarySubscriptPath = new ZenbeMex.Math.MathObjectType[]
    {
        ZenbeMex.Math.MathObjectType.NAry,
        ZenbeMex.Math.MathObjectType.SubscriptPart
    };

    private static readonly ZenbeMex.Math.MathObjectType[] DelimiterArgumentPath = new ZenbeMex.Math.MathObjectType[]
    {
        ZenbeMex.Math.MathObjectType.Delimiter,
        ZenbeMex.Math.MathObjectType.Argument
    };

    private static readonly ZenbeMex.Math.MathObjectType[] RadicalArgumentPath = new ZenbeMex.Math.MathObjectType[]
    {
        ZenbeMex.Math.MathObjectType.Radical,
        ZenbeMex.Math.MathObjectType.Argument
    };
    /// <summary>
    /// One-character "," string used as the replacement text for U+2063 in NormalizeText.
    /// </summary>
    internal static readonly string CommaText = ','.ToString();

    internal override void RejectAppend(FormFieldBase child)
    {
        // Any attempt to append a child is refused, so this element always stays a leaf.
        throw new System.NotSupportedException("Text can only be a leaf child.");
    }

    /// <summary>
    /// Lays out the leaf.
    /// </summary>
    protected override void LayoutContent()
    {
        // With empty text nothing is drawn, and FinishLayout never runs, so the bounds and
        // baseline are left as they were.
        if (mathText.Length == 0)
            return;

        // Normalize the text.
        mathText = NormalizeText(mathText);

        // The order matters here. Orientation must be known before PlaceShape runs,
        // ConvertToSymbolFont rewrites mathText before LayoutText reads it, and FinishLayout reads
        // the penX and penHeight left by LayoutText.
        this.InitTextOrientation();
        this.ConvertToSymbolFont(bcqz());
        this.LayoutText(mathText);
        this.FinishLayout();

        // We do not need to break the index together with
        // a msub or a msup element.
        bcqa();
        bcpe = false;
    }

    protected override string GetFallbackFont()
    {
        // "Symbol" is chosen only when the first character passes GlyphClassifier.entf and neither
        // isLiteral nor bcrx() holds. Empty text always defers to the base class.
        if ((mathText.Length > 0) && GlyphClassifier.entf(mathText[0]))
        {
            if (!isLiteral && !bcrx())
                return "Symbol";
        }

        return base.GetFallbackFont();
    }


    /// <summary>
    /// Sets up the pen to be used for drawing based on the font used to render this text.
    /// </summary>
    private void LayoutText(string value)
    {
        // Recomputed on every layout. ApplyCorrection uses it when no previous text sibling
        // exists, and it is the step used by the space adjustment in PlaceShape.
        charSpacing = GlyphClassifier.entg(this);

        // Evaluated once for the whole string. It disables the spaced-character path and enables
        // the prime and converted-glyph paths below.
        bool inScript = IsInSubscript() || IsInSuperscript();

        bool inSkewedFraction = MathLayoutHelper.IsSkewedFraction(this) && IsParentMathGroup();

        // The pen starts in the element font bcrh(), so a first character in that same font does
        // not trigger a flush.
        currentFontName = bcrh();
        currentFont = bcre().aksk(bcrh(), bcra());

        if (bcqv().Italic())
        {
            this.bcqe(false);
        }

        char ch;

        // The branches below are tried in order, and the first match decides how the character is
        // drawn. Only the last branch buffers characters; every other branch flushes first, so
        // drawing order always follows text order.
        for (int index = 0; index < value.Length; index++)
        {
            ch = value[index];

            // Skip '#' characters inside arrays.
            if (IsInArray() && ch == '#')
                continue;

            // Convert the horizontal ellipsis to the midline ellipsis.
            if ((ch == '\x2026') && GlyphClassifier.entp(GetPreviousChar(index)))
                ch = '⋯';

            // The font is decided for each character. For a high surrogate, the lookup may read
            // the next character to form a full code point.
            string fontName = GetFontNameForChar(value, index);

            // Current font changed, first flush what we have typed.
            if (currentFontName != fontName)
            {
                // The buffered text is drawn in the old font before currentFontName and
                // currentFont switch to the new one.
                Flush();
                currentFontName = fontName;
                currentFont = bcre().aksk(fontName, bcra());
            }

            // A character accepted by GlyphClassifier.entf gets spacing around it only outside
            // scripts and skewed fractions. Inside those, the same character falls through to the
            // checks below.
            if (GlyphClassifier.entf(ch ) && !inScript && !inSkewedFraction)
            {
                this.DrawSpacedChar( ch, index);
            }
            else if (GlyphClassifier.enti( ch) && inScript && (fontName == "EastAsian"))
            {
                // The character itself is not drawn here: in a script, an East Asian character
                // accepted by enti is replaced by a prime.
                DrawPrime();
            }
            else if ((inSkewedFraction || inScript) && !bcrx() && bcrn() && (fontName == "Symbol"))
            {
                // In scripts or skewed fractions, Symbol-font characters are drawn one glyph at a
                // time, which skips the buffered text-box rendering.
                this.DrawConvertedChar( ch, index, fontName);
            }
            else
            {
                // May advance penX before the character is drawn or buffered; it never does so
                // inside scripts.
                this.ApplyCorrection(inScript, index);

                // Characters accepted by GlyphClassifier.ento become individual glyph shapes in
                // currentFont rather than part of a text run.
                if (GlyphClassifier.ento(ch ))
                {
                    this.DrawGlyphChar( ch);
                }
                else
                {
                    // Record a sequence of characters in the same font in the buffer.
                    // n-ary operators are also rendered this way.
                    this.AppendChar( fontName, ch);
                }
            }
        }

        // Flush the remaining characters.
        Flush();
    }

    /// <summary>
    /// Does correction in case of superscript or subscript.
    /// </summary>
    private void ApplyCorrection(bool inScript, int index)
    {
        if (inScript || bcrx())
            return;

        // When the previous sibling is not a text element, this is null and charSpacing is used
        // instead.
        MathTextLayout previous = GetPreviousSiblingElement();

        float spacing = previous == null ? charSpacing : GlyphClassifier.entf(previous);

        this.AdjustPen(index, spacing);
    }

    private void InitTextOrientation()
    {
        // If there is no OfficeMath or no parent paragraph, the method returns early and
        // textOrientation keeps its previous value.
        ZenbeMex.Math.OfficeMath officeMath = bcsd().bcry();
        if (officeMath == null)
            return;

        ZenbeMex.Paragraph paragraph = officeMath.ParentParagraph;
        if (paragraph == null)
            return;

        // fhln() is null-checked once and then queried up to three more times. Its orientation
        // wins only when it is VerticalFarEast or HorizontalRotatedFarEast; otherwise
        // paragraph.fhlu().cgjq() supplies the value.
        bool isFarEastVertical = paragraph.fhln() != null
            && ((paragraph.fhln().fizu().dlwh() == ZenbeMex.TextOrientation.VerticalFarEast)
                || (paragraph.fhln().fizu().dlwh() == ZenbeMex.TextOrientation.HorizontalRotatedFarEast));
        textOrientation = isFarEastVertical ? paragraph.fhln().fizu().dlwh() : paragraph.fhlu().cgjq();
    }

    /// <summary>
    /// Types a character in the buffer.
    /// If the current font to be used is Symbol
    /// any incoming normal characters are converted to the appropriate private use area character.
    /// </summary>
    private void AppendChar(string fontName, char ch)
    {
        // The remap is done only when the target font is Symbol but the element font is not,
        // because otherwise the characters already belong to Symbol. GlyphClassifier.entf writes
        // the remapped form straight into buffer.
        if (fontName == "Symbol" && bcrh() != "Symbol")
        {
            GlyphClassifier.entf(buffer, ch, fontStyle, extentUnit);
            return;
        }

        buffer.Append(ch);
    }

    private void DrawConvertedChar(char ch, int index, string fontName)
    {
        // Buffered text must be placed first so that this glyph lands after it at the current pen
        // position.
        Flush();

        //  Unconditionally convert the char, if it is not the
        // correct font for the text.
        string value = mathText;
        int position = index;
        // When the element font differs, the character is remapped through buffer and the first
        // character of the result is drawn. The buffer is then cleared so the remapped text does
        // not reach a later Flush.
        if (bcrh() != fontName)
        {
            currentFontName = fontName;
            GlyphClassifier.entf(buffer, ch, fontStyle, extentUnit);
            value = buffer.ToString();
            buffer.Length = 0;

            position = 0;
            ch = value[position];
        }

        // A character that bncm accepts, which is the second half of a pair per the check below,
        // draws nothing here. The pair was already drawn together with its first half.
        if (CharAppender.bncm(ch))
            return;

        int codePoint = ch;
        int nextPosition = position + 1;
        // If char is a high-surrogate, search for low-surrogate and combine to single lut.
        if (CharAppender.bncl(ch) && nextPosition < value.Length && CharAppender.bncm(value[nextPosition]))
        {
            codePoint = CharAppender.bnck(ch, value[nextPosition]);
            // The cluster gets both UTF-16 units of the pair, so DrawGlyph maps one full code
            // point to one glyph.
            value = value.Substring(position, 2);
        }
        else
        {
            value = ch.ToString();
        }

        int glyph = this.MapGlyph(codePoint);

        this.DrawGlyph( glyph, value, currentFont, false);
    }

    private int MapGlyph(int codePoint)
    {
        // The glyph comes from the bcrm() font. The second argument to entf is 2 only when bcqf
        // finds a script-part ancestor and FormFieldBase.bcpx on that ancestor is non-null;
        // otherwise it is 1.
        int glyph = bcrm().GetGlyphs().agvc(codePoint);
        ZenbeMex.Math.OfficeMath scriptParent = bcqf(MathLayoutHelper.ScriptPartTypes);
        if ((scriptParent == null ? null : FormFieldBase.bcpx(scriptParent, MathLayoutHelper.ScriptPartTypes)) == null)
            return GlyphClassifier.entf(glyph, 1);

        return GlyphClassifier.entf(glyph, 2);
    }

    private string GetFontNameForChar(string value, int index)
    {
        char ch = value[index];

        int codePoint = ch;
        int nextIndex = index + 1;
        // The returns below are checked in order and the first match wins. An enti character in a
        // FarEast script class always maps to "EastAsian", ahead of every other rule.
        if (GlyphClassifier.enti(ch) && bcqv().bedl(400) && ((ScriptClass)bcqv().eekw(400) == ScriptClass.FarEast) && GlyphClassifier.enti(ch))
            return "EastAsian";

        // The second half of a surrogate pair keeps the font already chosen for its first half, so
        // the pair is never split across fonts.
        if (CharAppender.bncm(ch))
            return currentFontName;

        // If char is a high-surrogate, search for low-surrogate and combine to single lut.
        if (CharAppender.bncl(ch) && nextIndex < mathText.Length && CharAppender.bncm( mathText[nextIndex]))
            codePoint = CharAppender.bnck(ch, mathText[nextIndex]);

        // Characters accepted by entl are sent to "Symbol" before any far-east or script-class
        // font is considered.
        if (GlyphClassifier.entl(ch))
            return "Symbol";

        ThemeFontReference farEastFont = (ThemeFontReference)bcqv().eekw(235);
        // An explicit, non-theme far-east font wins for a character that is neither entm nor entn,
        // as long as the run's script class is FarEast.
        if (!GlyphClassifier.entm(ch) && !GlyphClassifier.entn(ch) && bcqv().bedl(400) && ((ScriptClass)bcqv().eekw(400) == ScriptClass.FarEast) && farEastFont != null && !farEastFont.IsThemeReference())
            return farEastFont.GetName();

        // The UTF-16 code point picks a script class, which maps to one of four property keys used
        // to read the run's script font.
        int fontKey = GetFontPropertyKey(CharacterScripts.awef( codePoint));

        ThemeFontReference scriptFont = (ThemeFontReference)bcqv().eekw(fontKey);
        // For math text (not bcrx(), literal or normal text) whose code point fails clvn against
        // bcrm(), a non-plain slant or an entf character forces "Symbol". Digits are excluded: '7'
        // is 55, which lies within 48..57 and falls through, while 'x' (120) returns "Symbol".
        if (!bcrx() && !isLiteral && !isNormalText && !CharacterMatcher.clvn(codePoint, bcrm()))
        {
            if (bcqv().Ital() != FontSlant.Plain || GlyphClassifier.entf(ch))
                if (codePoint < 48 || codePoint > 57)
                    return "Symbol";
        }

        // A script font that is not a theme reference is used as named; a theme reference falls
        // through to the fallback lookup.
        if (scriptFont != null && !scriptFont.IsThemeReference())
            return scriptFont.GetName();

        TextRunProperties regularFont = bcrc().dksq().aksk(bcrh(),System.Drawing.FontStyle.Regular);
        // When HasGlyph is true for the regular style of bcrh(), the name comes from
        // GetFallbackFontName; otherwise the element font bcrh() is kept.
        if (HasGlyph(codePoint, regularFont))
            return this.GetFallbackFontName(codePoint, regularFont);

        return bcrh();
    }

    private static bool HasGlyph(int codePoint, TextRunProperties font)
    {
        return CharacterMatcher.clvn( codePoint, font);
    }

    private string GetFallbackFontName(int codePoint, TextRunProperties font)
    {
        // A fallback titled "EastAsian" is reported as "Symbol", and a missing fallback keeps
        // bcrh(). Any other fallback is used under its own title.
        TextRunProperties fallback = ((IFontResolver)bcre()).aksj( font, codePoint, true);
        if (fallback != null && fallback.GetTitle() == "EastAsian")
            return "Symbol";

        if (fallback == null)
            return bcrh();

        return fallback.GetTitle();
    }

    private static int GetFontPropertyKey(ScriptClass scriptClass)
    {
        // Ascii maps to 230, FarEast to 235 and ComplexScript to 270. Other and any unlisted value
        // share 240.
        switch (scriptClass)
        {
            case ScriptClass.Ascii:
                return 230;
            case ScriptClass.FarEast:
                return 235;
            case ScriptClass.ComplexScript:
                return 270;
            case ScriptClass.Other:
            default:
                return 240;
        }
    }

    private string NormalizeText(string value)
    {
        // When Italic() holds, the text is returned unchanged and neither separator rewrite nor
        // sibling trimming happens.
        if (bcqv().Italic())
            return value;

        // Find if we are inside a fraction.
        bool inFraction = this.bcqe(new ZenbeMex.Math.MathObjectType[] { ZenbeMex.Math.MathObjectType.Fraction });
        // Inside scripts, or inside a fraction under a math group, the only change is that each
        // U+2063 becomes a comma.
        if (IsInSubscript() || IsInSuperscript() || (inFraction && IsParentMathGroup()))
        {
            return invisibleSeparatorRegex.Replace(value, CommaText);
        }

        // Other fractions and math groups keep their text exactly as given.
        if (inFraction || IsParentMathGroup())
            return value;

        // May shorten this text and trim leading spaces from up to four following text siblings
        // before the comma rewrite below.
        value = MergeFunctionSeparators(value);

        foreach (System.Text.RegularExpressions.Match match in separatorRegex.Matches( value))
        {
            string replaced = match.Value.Replace("\x2061", ",");

            value = value.Replace(match.Value, replaced);
        }

        return value;
    }

    private string MergeFunctionSeparators(string value)
    {
        // The tail starts at the last comma, moved three characters earlier when the text ends
        // with "^" followed by U+2061. For "sin,ab", start is 3 and tailLength is 3. Text with no
        // comma gives a negative start and is returned unchanged.
        int start = value.LastIndexOf(',') - (value.EndsWith("^\x2061", System.StringComparison.Ordinal) ? 3 : 0);
        int tailLength = value.Length - start;
        // Tails of five or more characters are left alone. The leftover budget, 5 minus
        // tailLength, limits how many characters are borrowed from siblings.
        int limit = 5;
        if (start < 0 || tailLength >= limit)
            return value;

        // Match "(a-zA-Z)".
        if (tailLength == 4)
        {
            // A four-character tail is merged only if the whole text starts with a parenthesized
            // letter word and bcrz() holds.
            if (!parenthesizedWordRegex.IsMatch(value) || !bcrz())
                return value;
        }

        // The tail will not exceed (limit - 1) in length,
        // so there are at most (limit - 1) following elements that need to be processed.
        string combined = value.Substring(start, tailLength);
        int count;
        string result;
        // Both arrays have room for four entries. Slots the loop does not fill stay null and are
        // skipped during trimming.
        string[] parts = new string[limit - 1];
        MathTextLayout[] elements = new MathTextLayout[limit - 1];
        limit -= tailLength;
        count = 0;
        // Text is borrowed from following text siblings until the budget runs out, a non-text
        // sibling or an Italic() sibling is met, or count reaches the shrinking limit. For a tail
        // "," (budget 4) and a next text "(x)", all three characters are taken, the budget drops
        // to 1, and the loop stops, giving ",(x)".
        for (MathTextLayout next = GetNextSiblingElement(); limit > 0 && count < limit && next != null && !next.bcqv().Italic(); next = next.GetNextSiblingElement(), count++)
        {
            int length = System.Math.Min(next.GetText().Length, limit);

            string part = next.GetText().Substring(0, length);
            parts[count] = part;
            elements[count] = next;
            combined += part;
            limit -= length;
        }

        // The parenthesized check runs on the combined tail plus borrowed text, while the earlier
        // length-4 check ran on this element's text alone.
        bool isParenthesized = parenthesizedWordRegex.IsMatch(combined);

        // Inside a matrix row, combined text ending in U+2061 also counts as a merge trigger, even
        // when no separator run matches.
        bool endsWithFunction = IsInMatrixRow() && combined.EndsWith("\x2061", System.StringComparison.Ordinal);
        if (!(separatorRegex.IsMatch(combined) || endsWithFunction))
            return value;

        result = value.Substring(0, start);
        string tail = value.Substring(start, tailLength);
        // Either the tail is kept with ControlChar.fcxi removed, or the whole tail is replaced by
        // a single U+2061. For "sin,ab" in the second case the result is "sin" followed by U+2061,
        // which NormalizeText then turns into "sin,".
        if (bcrz() && isParenthesized || endsWithFunction && !IsInNonLastMatrixCell())
            result += tail.Replace(ZenbeMex.ControlChar.fcxi, string.Empty);
        else
            result += '\x2061'.ToString();

        // Each sibling that lent non-empty text loses its leading spaces. Its text is otherwise
        // left in place, because only this element's text is shortened.
        for (int i = 0; i < elements.Length; ++i)
        {
            if (!string.IsNullOrEmpty(parts[i]))
            {
                elements[i].SetText(elements[i].GetText().TrimStart(' '));
            }
        }

        return result;
    }

    /// <summary>
    /// Draws a single character, adding spacing around it.
    /// </summary>
    private void DrawSpacedChar(char ch, int index)
    {
        // Flushing first keeps earlier buffered text to the left of this spaced character.
        Flush();

        string value = ch.ToString();

        // Italic text gets no extra spacing around the character.
        if (bcqv().Italic())
        {
            this.DrawText(value);
            return;
        }

        // The spacing unit for this character. At the first position after a scripted sibling it
        // adds half the unit; otherwise AdjustPen decides.
        float spacing = GlyphClassifier.entf(this);

        // It is either in first or last position.
        if (index == 0 && (MathLayoutHelper.IsScripted(GetPreviousSibling()) || this.IsBoundary(GetPreviousSibling())))
            penX += GetPreviousSibling() == null ? 0f : spacing / 2;
        else
            this.AdjustPen( index, spacing);

        // With a unit of 4, a leading half step adds 2, and the trailing step below adds 4, or 2
        // when the next sibling is scripted.
        this.DrawText(value);
        // It is either in first or last position.
        if (this.IsBoundary(GetNextSibling()))
            return;

        // Trailing spacing is added only after the last character, and only when no text sibling
        // follows. Spacing before a following text run is left to that run.
        if (index == mathText.Length - 1 && GetNextSiblingElement() == null)
            penX += (MathLayoutHelper.IsScripted(GetNextSibling()) ? 0.5f : 1f) * spacing;
    }

    private bool IsBoundary(FormFieldBase sibling)
    {
        // True only when there is no sibling on that side, the parent is not a math group, and no
        // Array ancestor exists, so the edge of the equation gets no outer spacing.
        return sibling == null && !IsParentMathGroup() && !this.bcqe(new ZenbeMex.Math.MathObjectType[] { ZenbeMex.Math.MathObjectType.Array });
    }

    /// <summary>
    /// Types a char, applying the proper font transformation.
    /// </summary>
    private void DrawGlyphChar(char ch)
    {
        Flush();

        // The glyph is looked up in currentFont by the UTF-16 character alone.
        int glyph = currentFont.GetGlyphs().agvc( ch);

        this.DrawGlyph( glyph, ch.ToString(), currentFont, false);
    }

    /// <summary>
    /// Draws a single glyph of the given font as a shape.
    /// </summary>
    private void DrawGlyph(int glyphIndex, string value, TextRunProperties font, bool isPadded)
    {
        // The padding is one fifteenth of the font size; for example, size 15 gives 1. Padded
        // glyphs add twice that (2 here) to penX after placement, while unpadded ones extend the
        // content extents instead.
        float padding = bcqz().GetSize() / 15f;
        prs metrics = new arf(font, bcqz().GetSize(), glyphIndex).aezd(glyphIndex);
        RectangleF glyphBounds = isPadded ? metrics.dlkp() : metrics.dlkq();
        GroupShape4 shape = new GroupShape4(null);
        // Converts the glyph box top into the text-box coordinate system by adding the size and
        // subtracting the descent.
        float top = glyphBounds.Top + bcqz().GetSize() - bcqz().GetDescent();

        if (!isPadded)
            this.ExtendPen(metrics.dlkm(), System.Math.Abs(System.Math.Max(-metrics.dlkl(), 0f)));

        ZenbeMex.Shaping.Glyph glyph = new ZenbeMex.Shaping.Glyph(glyphIndex, (short)metrics.dlkg(), 0, 0);
        // One cluster maps the first code point of value to the single glyph, with the advance
        // taken from dlkg().
        ZenbeMex.Shaping.Cluster cluster = new ZenbeMex.Shaping.Cluster(
            new int[] { CharAppender.bnck(value, 0) },
            new ZenbeMex.Shaping.Glyph[] { glyph });

        FontRun fontRun = new FontRun(bcqz().GetSize(), font.GetStyle(), font);
        float left = isPadded ? padding : metrics.dlkn();
        PointF origin = new PointF(left, top);

        shape.bwow(new ClusterRun(fontRun, bcrg(), ColorValue.azgt, origin, value, SizeF.Empty, 0f, false,
            new ZenbeMex.Shaping.Cluster[] { cluster }));

        // The rule width always comes from dlkq(), even when the padded bounds dlkp() were used as
        // the frame.
        this.DrawBorderLines(shape, origin, metrics.dlkq().Width, fontRun);
        // Placement reuses the glyph bounds as the frame, so the advance equals the glyph box
        // width.
        this.PlaceShape(value, shape, glyphBounds);

        if (isPadded)
            penX += padding * 2f;
    }

    /// <summary>
    /// Draws one or two horizontal lines over the glyph when the properties require them.
    /// </summary>
    private void DrawBorderLines(GroupShape4 shape, PointF origin, float width, FontRun fontRun)
    {
        // Draws nothing unless BorderLeft() or Color() reports bdnm(). BorderLeft() alone gives
        // one line; Color() alone gives two.
        if (!bcqv().BorderLeft().bdnm() && !bcqv().Color().bdnm())
            return;

        int lineCount = bcqv().BorderLeft().bdnm() ? 1 : 2;
        float thickness = fontRun.GetPositionAt(bcrm().GetLeft());
        float ascent = fontRun.GetPositionAt(bcrm().GetAscent());

        for (int i = 0; i < lineCount; i++)
        {
            // A single line is centred at origin.Y - ascent + thickness / 2; two lines sit one
            // thickness above and below that. With thickness 1, ascent 10 and origin.Y 20, one
            // line is at 10.5, and a pair is at 9.5 and 11.5.
            float offset = lineCount == 1 ? 0f : i == 0 ? -1f : 1f;
            float y = origin.Y - ascent + thickness * 0.5f + thickness * offset;

            DrawingShape line = DrawingShape.ciot(new PointF(origin.X, y), new PointF(origin.X + width, y));
            line.SetFill(new StrokeStyle(bcrg(), thickness));
            shape.bwow(line);
        }
    }

    /// <summary>
    /// Sets the final bounds and the baseline of the laid out text.
    /// </summary>
    private void FinishLayout()
    {
        RectangleF bounds = bcsb();
        // Keeps the current box position but takes its width from penX and its height from
        // penHeight.
        this.bcpx(new RectangleF(bounds.X, bounds.Y, penX, penHeight));
        base.fjwz = ComputeBaseline();

        // A non-zero fhew() on bcry() expands the box and widens it by that amount beyond penX.
        if (bcry() != null && bcry().fhew() != 0)
        {
            MathLayoutHelper.ExpandBox(this, (float)bcry().fhew(), 0);
            bounds = bcsb();
            this.bcpx(new RectangleF(bounds.X, bounds.Y, penX + bcry().fhew(), penHeight));
        }

        // For bcrx() text, the baseline stays as ComputeBaseline gave it, and no centring or
        // shifting follows.
        if (bcrx())
            return;

        // All operators are aligned about the middle of the drawing.
        base.fjwz = fjwz + bcsg() / 2f;

        // Ancestor types are listed outermost first, which is the order the static path arrays
        // use.
        ZenbeMex.Math.MathObjectType[] path = GetAncestorTypes();
        bool inNary = MathLayoutHelper.IsTypeIn(ZenbeMex.Math.MathObjectType.NAry, path);

        bool inAccent = MathLayoutHelper.IsTypeIn(ZenbeMex.Math.MathObjectType.Accent, path);
        bool inFunction = MathLayoutHelper.IsTypeIn(ZenbeMex.Math.MathObjectType.Function, path);
        bool inRadical = MathLayoutHelper.IsTypeIn(ZenbeMex.Math.MathObjectType.Radical, path);
        bool inScript = IsInScript(path);
        bool inDelimiter = EndsWith(path, DelimiterArgumentPath) || EndsWith(path, new ZenbeMex.Math.MathObjectType[] { ZenbeMex.Math.MathObjectType.Delimiter });

        // Correction of the baseline for structures which is layout without line breaking
        if (inNary || inAccent || inFunction || IsInFraction() || inScript || inDelimiter || inRadical)
        {
            // Accent text is measured here but excluded from the shifting below, so for it only
            // the content extents change.
            this.MeasureExtents(mathText);
        }

        if (!(inNary || inFunction || IsInFraction() || inScript || inDelimiter || inRadical))
            return;

        bool inNaryUpperLimit = EndsWith(path, NarySuperscriptPath);
        bool inNaryLowerLimit = EndsWith(path, NarySubscriptPath);
        bool inFunctionPart = EndsWith(path, FunctionNamePath) || EndsWith(path, FunctionArgumentPath);

        // Shifting applies only at specific positions. For example, a path ending Function,
        // FunctionName outside any fraction passes the inner test and is shifted, while a path
        // ending Fraction, Numerator passes through the innermost test.
        if (!EndsWith(path, NaryPath) && !EndsWith(path, NaryArgumentPath) && !inScript && !inNaryUpperLimit && !inNaryLowerLimit)
        {
            if (!inFunctionPart || IsInFraction())
            {
                if (!EndsWith(path, DenominatorPath) && !EndsWith(path, NumeratorPath) && !inDelimiter && !EndsWith(path, RadicalArgumentPath))
                    return;
            }
        }

        float ascent = bcqz().GetAscent();
        float descent = bcqz().GetDescent();
        // Overhang is ignored when any character was measured with font-run metrics, because those
        // metrics already include it.
        float overhang = usesFontMetrics ? 0f : bcqz().GetOverhang();
        // The upward shift compares the measured top extent with the current box height. For
        // example, contentWidth 10, box height 14, descent 3 and overhang 1 give 10 - 14 + 3 - 1 =
        // -2.
        MathLayoutHelper.ShiftUp(this, GetContentWidth() - bcsb().Height + descent - overhang);

        // The downward shift uses the measured bottom extent; contentHeight 5 with descent 3 and
        // overhang 1 gives 3.
        MathLayoutHelper.ShiftDown(this, GetContentHeight() - descent + overhang);

        // Only subscript parts that contain U+2578 or U+27D1 get the extra downward shift.
        if (MathLayoutHelper.IsSubscriptPart(this))
        {
            // Restrict the shrinking of the square root to a fixed ratio.
            // Mostly to improve legibility of the document so that it looks better.
            if (mathText.Contains( "\x2578") || mathText.Contains( "\x27d1"))
            {
                this.RestrictRadicalShrink();
            }
        }

        // The centring added above is partly undone here, and the baseline moves by the measured
        // top extent minus the ascent.
        base.fjwz = fjwz + (GetContentWidth() - ascent - bcsg() / 2);
    }

    /// <summary>
    /// Set restricting the shrinking of the square root or the radical to a fixed ratio.
    /// </summary>
    private void RestrictRadicalShrink()
    {
        float ratio = GetShrinkRatio();

        // The shift is proportional to bcqw(); a negative ratio moves the text the other way.
        MathLayoutHelper.ShiftDown(this, bcqw() * ratio);
    }

    /// <summary>
    /// Calculate ratio for the shrinking of the square root or the radical.
    /// </summary>
    private float GetShrinkRatio()
    {
        // Without U+2578, the ratio is always 0.06723.
        if (!mathText.Contains("\x2578"))
            return 0.06723f;

        float[] sizes = new float[] { 26, 22.5f, 20.5f, 19, 17, 15.5f, 15, 13.5f, 13, 12, 10, 8.5f, 8, 7.5f, 6.5f, 6, 5, 4.5f, 4, 3, 2.5f, 2, 1.5f, 1 };
        for (int i = 0; i < sizes.Length; ++i)
        {
            // Uses exact float equality: bcqw() must be precisely twice a listed value (for
            // example 24 for 12) to get -0.025. Any other value gets 0.06723.
            if (bcqw() == sizes[i] * 2)
                return -0.025f;
        }

        return 0.06723f;
    }

    private static bool EndsWith(ZenbeMex.Math.MathObjectType[] path, ZenbeMex.Math.MathObjectType[] suffix)
    {
        int pathLast = path.Length - 1;
        int suffixLast = suffix.Length - 1;
        // A suffix longer than the path never matches, and an empty suffix always does.
        if (path.Length < suffix.Length)
            return false;

        // Compares from the last element backwards, so only the innermost ancestors matter.
        for (int i = 0; i < suffix.Length; i++)
        {
            if (path[pathLast - i] != suffix[suffixLast - i])
                return false;
        }

        return true;
    }

    private static bool IsInScript(ZenbeMex.Math.MathObjectType[] path)
    {
        // True when the innermost ancestor is a script part, or when the last two ancestors are a
        // script construct followed by its Argument.
        bool inSuperscriptPart = EndsWith(path, new ZenbeMex.Math.MathObjectType[] { ZenbeMex.Math.MathObjectType.SuperscriptPart });
        bool inSubscriptPart = EndsWith(path, new ZenbeMex.Math.MathObjectType[] { ZenbeMex.Math.MathObjectType.SubscriptPart });

        // Check whether we are in superscript or subscript or formula which has superscript or subscript argument
        bool inScriptArgument = EndsWith(path, new ZenbeMex.Math.MathObjectType[] { ZenbeMex.Math.MathObjectType.Subscript, ZenbeMex.Math.MathObjectType.Argument }) ||
                  EndsWith(path, new ZenbeMex.Math.MathObjectType[] { ZenbeMex.Math.MathObjectType.Superscript, ZenbeMex.Math.MathObjectType.Argument }) ||
                  EndsWith(path, new ZenbeMex.Math.MathObjectType[] { ZenbeMex.Math.MathObjectType.SubSuperscript, ZenbeMex.Math.MathObjectType.Argument }) ||
                  EndsWith(path, new ZenbeMex.Math.MathObjectType[] { ZenbeMex.Math.MathObjectType.PreSubSuperscript, ZenbeMex.Math.MathObjectType.Argument }) ||
                  EndsWith(path, new ZenbeMex.Math.MathObjectType[] { ZenbeMex.Math.MathObjectType.Subscript, ZenbeMex.Math.MathObjectType.Argument });

        return inSuperscriptPart || inSubscriptPart || inScriptArgument;
    }

    private ZenbeMex.Math.MathObjectType[] GetAncestorTypes()
    {
        ReversibleList<ZenbeMex.Math.MathObjectType> types = new ReversibleList<ZenbeMex.Math.MathObjectType>();
        // Starts at bcry() and climbs only while parents are OfficeMath nodes. A null bcry()
        // yields an empty array, which no non-empty suffix matches.
        for (ZenbeMex.Math.OfficeMath node = bcry(); node != null; node = (ZenbeMex.Math.OfficeMath)node.ParentNode)
        {
            types.Add(node.MathObjectType);

            if (node.ParentNode == null || node.ParentNode.NodeType != ZenbeMex.NodeType.OfficeMath)
            {
                break;
            }
        }

        // Reversed to outermost first. For example, Numerator collected before Fraction becomes
        // [Fraction, Numerator], which matches NumeratorPath.
        types.Reverse();
        return types.ToArray();
    }

    /// <summary>
    /// Flushes the contents of the buffer into the Shape.
    /// This method is called to ensure that the characters are drawn and the buffer is cleared
    /// between changing fonts.
    /// </summary>
    private void Flush()
    {
        // An empty buffer draws nothing, so repeated flushes are harmless.
        if (buffer.Length == 0)
            return;

        this.DrawText(buffer.ToString());
        // Clearing the buffer after drawing keeps the next font run from repeating these
        // characters.
        buffer.Length = 0;
    }

    private void AdjustPen(int index, float spacing)
    {
        // Looks at the last character of the previous text sibling, or '\0' when there is none.
        char previous = GetPreviousChar(0);

        // Italic text after any sibling adds no spacing, unless the character before passes entf
        // and that sibling is not italic.
        if (bcqv().Italic() && GetPreviousSibling() != null)
            if (!GlyphClassifier.entf(previous) || GetPreviousSibling().bcqv().Italic())
                return;

        if (this.NeedsAdjustment(index))
            penX += spacing;
    }

    /// <summary>
    /// Checks whether it is needed to adjust placement of superscript/subscript or of n-ary's limit.
    /// </summary>
    /// <param name="index">Index of the character being laid out.</param>
    /// <returns>True if adjust width.</returns>
    private bool NeedsAdjustment(int index)
    {
        // Never adjusts inside a fraction under a math group, or when bcrx() holds.
        if (IsInMatrixFraction() || bcrx())
            return false;

        char current = mathText[index];

        bool isCurrentSpaced = GlyphClassifier.entf(current);
        bool isCurrentIdeographic = GlyphClassifier.entg(current);

        // This flag determines whether current is ideographic character or not.
        bool isCurrentWide = GlyphClassifier.enth(current);

        // At index 0, this character comes from the end of the previous text sibling, so spacing
        // decisions cross element borders.
        char previous = GetPreviousChar(index);

        bool isPreviousSpaced = GlyphClassifier.entf(previous);
        bool isPreviousIdeographic = GlyphClassifier.entg(previous);

        if (isCurrentSpaced)
        {
            if (!isPreviousSpaced)
                // Left = normal, Right = Ideographic.
                return true;

            if (isCurrentIdeographic)
                // Left = ideographic, Right = ideographic
                return true;

            // Ideographic text followed by a normal spaced character is spaced only if
            // HasIdeographicRun agrees.
            if (isPreviousIdeographic && !isCurrentWide)
                // Left = ideographic, Right = normal
                return this.HasIdeographicRun(index);

            return false;
        }

        // A non-spaced current character gets spacing after a spaced, non-ideographic one.
        if (isPreviousSpaced && !isPreviousIdeographic)
            // Left = normal, Right = normal
            return true;

        if (isPreviousIdeographic)
        {
            // Left = normal, Right = ideographic
            return this.HasIdeographicRun(index);
        }

        // Both characters are unclassified, so the pen is not moved.
        return false;
    }

    private char GetPreviousChar(int index)
    {
        // Within the element, returns the character just before the index.
        if (index > 0)
            return mathText[index - 1];

        // Returns '\0' at the start of the equation, after a non-text sibling, or after an empty
        // text sibling. '\0' then counts as unclassified by the checks in NeedsAdjustment.
        if (GetPreviousSiblingElement() == null)
            return '\0';

        int length = GetPreviousSiblingElement().GetText().Length;

        if (length == 0)
            return '\0';

        return GetPreviousSiblingElement().GetText()[length - 1];
    }

    /// <summary>
    /// Walks backwards over this text and earlier text siblings, counting the run of entg
    /// characters before the index. It also counts one for the current character if it passes entf,
    /// and one more when the walk reaches the start. MathUtil.adye then turns the count into the
    /// answer.
    /// </summary>
    private bool HasIdeographicRun(int index)
    {
        // Count ideographic characters.
        int count = 0;

        if (GlyphClassifier.entf(mathText[index]))
            count++;

        MathTextLayout element = this;
        int position = index;

        while (element != null)
        {
            // Position 0 means this element contributes nothing before the starting point, so the
            // walk moves on to the previous sibling.
            if (position > 0)
            {
                // For example, with position 3 where characters 1 and 2 pass entg and character 0
                // passes neither, found is 2. That is less than 3, so the walk stops there.
                int found = CountIdeographic(element.GetText(), position);
                count = count + found;
                // We stop counting if we have reached a normal character.
                if (IsStopReached(element.GetText()[0], position, found))
                    return MathUtil.adye(count);
            }

            // A non-text previous sibling ends the walk without the extra start-of-equation count.
            if (element.GetPreviousSiblingElement() == null && element.GetPreviousSibling() != null)
            {
                return MathUtil.adye(count);
            }

            element = element.GetPreviousSiblingElement();
            // The walk continues from the end of the previous text sibling, or with position 0
            // once none remains.
            position = element == null ? 0 : element.GetText().Length;
        }

        // We reached the beginning of the equation.
        // Adjust placement.
        count++;

        return MathUtil.adye(count);
    }

    private static bool IsStopReached(char first, int position, int found)
    {
        // Stops when the run was broken before the start of the text, or when it covered the whole
        // prefix and the first character is not ideographic, which means it was counted as a
        // normal character.
        return (found < position) || ((found == position) && !GlyphClassifier.entg(first));
    }

    private static int CountIdeographic(string value, int position)
    {
        // Count ideographic characters.
        int count = 0;

        // Position 0 has no characters before it, so 0 is returned.
        if (position == 0)
            return 0;

        // Counts entg characters backwards. An entf character is counted and ends the run; any
        // other character ends it uncounted.
        for (int i = position - 1; i >= 0; i--)
        {
            if (GlyphClassifier.entg(value[i]))
                count++;
            else if (GlyphClassifier.entf(value[i]))
                // Count normal characters.
                return ++count;
            else
                return count;
        }

        return count;
    }

    private void DrawText(string value)
    {
        // Text that StringHelper.dwlf rejects draws nothing and leaves the pen where it is.
        if (!StringHelper.dwlf(value))
            return;

        // Create a new text frame.
        GroupShape4 shape = CreateTextShape(value);

        // The frame is measured from the rendered group shape, and PlaceShape uses it for both the
        // offset and the advance.
        System.Drawing.RectangleF frame = bcrl().ejfk( shape);

        this.PlaceShape(value, shape, frame);
    }

    private void MeasureExtents(string value)
    {
        // Inside sub- and superscripts, measuring is skipped when the first character fails enti
        // or the font is Symbol, provided bcrx() is false and bcrn() is true.
        if (IsInSubscript() || IsInSuperscript())
        {
            if ((!GlyphClassifier.enti(value[0]) || currentFontName == "Symbol") && !bcrx() && bcrn())
            {
                return;
            }
        }

        FontRun fontRun;
        arf measurer = new arf(bcqz(), mathText);

        int index = 0;

        string fontName;

        // Iterates by code point while index tracks UTF-16 positions. A code point above 0xFFFF,
        // such as 0x1D465, advances index by 2, keeping GetFontNameForChar aligned with the
        // string.
        foreach (int codePoint in new CodePointEnumerable(value))
        {
            fontName = GetFontNameForChar(value, index);
            int glyph = bcrm().GetGlyphs().agvc(codePoint);

            // East Asian characters, and characters with no glyph (index 0) in bcrm(), use
            // whole-font metrics instead of glyph metrics.
            if (fontName == "EastAsian" || glyph == 0)
            {
                usesFontMetrics = true;
                fontRun = bcre().aksl(fontName, bcrb(), bcra());

                this.ExtendPen(fontRun.GetAscent(), fontRun.GetDescent() + fontRun.GetBaselineY() );
            }
            else
            {
                prs metrics = measurer.aeze( codePoint);
                // Negative dlkl() values become a positive bottom extent; positive values count as
                // 0.
                this.ExtendPen(metrics.dlkm(), System.Math.Max(-metrics.dlkl(), 0));
            }

            index += codePoint > 0xFFFF ? 2 : 1;
        }
    }

    /// <summary>
    /// The content extents only ever grow here, and nothing in this class resets them between
    /// layouts.
    /// </summary>
    private void ExtendPen(float width, float height)
    {
        // Record the furthest drawing pen position.
        this.SetContentWidth(System.Math.Max(GetContentWidth(), width));
        this.SetContentHeight(System.Math.Max(GetContentHeight(), height));
    }

    private void DrawPrime()
    {
        Flush();

        // Always draws U+2032, whatever character triggered the prime path.
        char prime = '′';
        string value = prime.ToString();
        GroupShape4 shape = CreateTextShape(value);

        // The measured frame is reshaped for East Asian editing languages, which also raises
        // contentWidth and penHeight.
        RectangleF frame = this.AdjustEastAsianRect(bcrl().ejfk(shape));
        this.PlaceShape(value, shape, frame);
    }

    private void PlaceShape(string value, GroupShape4 shape, RectangleF frame)
    {
        // When the space adjustment is on, each shape is pushed right by one charSpacing before it
        // is placed.
        penX += isSpaceAdjusted ? charSpacing : 0f;

        if (shape.GetFirst() == null)
            shape.Transform(new AffineMatrix());

        float shiftY;

        // Moves the frame's left edge onto the pen. For example, frame.Left 2 with penX 10 gives
        // an offset of 8.
        float offsetX = -frame.Left + penX;
        float offsetY, advance;
        // A vertical correction is applied only when bcsc() differs from half the ascent. The
        // shift is ascent - 2 * bcsc(); when the element font differs from bcse()'s font, it is
        // halved and the baseline difference is added.
        if (bcsc() != (bcqz().GetAscent() / 2))
        {
            shiftY = bcqz().GetAscent() - bcsc() * 2;
            if (bcrh() != bcse().GetFontName())
            {
                float baseLine = bcsg() + bcse().GetBaselineY();
                float textLine = bcqz().GetOverhang() + bcqz().GetBaselineY();
                float difference = baseLine - textLine;
                shiftY = shiftY / 2 + difference;
            }

            float bottomGap = bcqz().GetDescent() - MathLayoutHelper.MeasureDescent(bcrc(), bcrh(), bcra(), bcrb());
            float top = frame.Y + shiftY;

            // The frame is trimmed by the shift and by the extra descent of bcqz() over the
            // measured descent. Its height never goes below zero.
            float height = System.Math.Max(0, frame.Height - shiftY - bottomGap);
            frame = new System.Drawing.RectangleF(frame.X, top, frame.Width, height);
        }

        offsetY = this.GetBaselineOffset(frame.Top);

        // In vertical far-east orientations, entj text is rotated -90 degrees and the frame's
        // sides are swapped, so the advance uses the rotated width.
        if (GlyphClassifier.entj(value[0]) && ((textOrientation == ZenbeMex.TextOrientation.VerticalFarEast) ||
            (textOrientation == ZenbeMex.TextOrientation.HorizontalRotatedFarEast)))
        {
            offsetY = (frame.Width - frame.Height) / 2;
            shape.GetFirst().Rotate(-90, System.Drawing.Drawing2D.MatrixOrder.Prepend);
            frame = new System.Drawing.RectangleF(frame.Y, frame.X, frame.Height - bcqz().GetDescent(), frame.Width);
            offsetX = bcsf() - bcsg() / 2 - bcqz().GetFullAscent();
        }

        // Prepended, so the translation happens in the shape's own coordinates, before any
        // rotation added above.
        shape.GetFirst().Translate( offsetX, offsetY, System.Drawing.Drawing2D.MatrixOrder.Prepend);

        advance = System.Math.Max(0, frame.Width);

        // A scaling other than 0 or 100 replaces the frame width with the text width scaled by
        // that percentage; for example, width 20 at 150 gives 30.
        if (bcqv().Scaling() != 100 && bcqv().Scaling() != 0)
            advance = bcqz().GetTextWidth(value) * bcqv().Scaling() / 100;

        penX += advance;
        // GetLayoutHeight starts from the current penHeight, so the height carries over between
        // shapes unless its top-level branch overrides it.
        penHeight = this.GetLayoutHeight(frame);

        bcqs().bwow( shape);
    }

    private float GetBaselineOffset( float top)
    {
        // The starting offset lifts the frame top onto the baseline.
        float offset = -top;
        float spacing = MathLayoutHelper.ComputeOffset(this, bcqv().Spacing());
        float italicHeight = GetItalicHeight();
        // Spacing from bcqv().Spacing() is applied only when it is non-zero, and then includes the
        // italic height. The resulting shift is subtracted on every return path.
        float shift = spacing != 0 ? spacing + italicHeight : 0;

        if (currentFontName != bcrh())
        {
            FontRun fontRun = bcre().aksl(currentFontName, bcrb(), bcra());
            float descent = MathLayoutHelper.MeasureDescent(bcrc(), currentFontName, bcra(), bcrb());

            // Symbol text whose bcsf() is exactly half the Symbol descent gets a fixed
            // half-overhang offset and skips the rest.
            if (bcsf() == descent / 2 && currentFontName == "Symbol")
                return -bcqz().GetOverhang() / 2 - shift;

            float mainGap = bcsc() * 2 - bcqz().GetOverhang();
            float fontGap = descent - fontRun.GetOverhang();
            // Outside bcrx(), the sign always makes the added amount the absolute gap difference.
            // For example, gaps 5 and 3 add 2, and gaps 3 and 5 also add 2. Under bcrx(), the raw
            // difference is added and can be negative.
            int sign = ((mainGap > fontGap) || bcrx()) ? 1 : -1;

            offset = offset + sign * (mainGap - fontGap);
        }

        if (bcrx() || isLiteral)
        {
            if (bcqv().TextBaseline() == QyrKind.Subscript)
            {
                TextRunProperties font = bcre().aksl(currentFontName, bcrb(), bcra()).GetFont();
                BorderStyle scriptMetrics;
                // A frozen font takes its sub/superscript metrics from the secondary border, and
                // any other font from the primary one.
                if (font.GetFrozen())
                    scriptMetrics = font.GetSecondaryBorder();
                else
                    scriptMetrics = font.GetPrimaryBorder();

                // Both values are converted from font units at size bcrb(). The superscript shift
                // is akrq() minus akrr().
                float subscriptOffset = font.ConvertUnits(scriptMetrics.akrp(), bcrb());

                float superscriptShift = font.ConvertUnits(scriptMetrics.akrq() - scriptMetrics.akrr(), bcrb());

                // Baseline shift for superscript/subscript is a half of difference of subscript offset and shift of superscript.
                // See spec about FontMetricsSubSuperscript table.
                offset = (-top + subscriptOffset + superscriptShift) / 2;
            }
        }

        return offset - shift;
    }

    /// <summary>
    /// Returns the overhang of the font if it is big enough compared to the font size, otherwise returns 0.
    /// </summary>
    private float GetItalicHeight()
    {
        float size = bcqz().GetSize();
        float overhang = bcqz().GetOverhang();

        // The overhang counts only under bcrx(), only when MathUtil.adyg(size) is false, and only
        // when it is at least 35% of the size. Size 10 with overhang 4 gives 4, while overhang 3
        // gives 0.
        if (!bcrx() || MathUtil.adyg( size) || ((overhang / size) < 0.35f))
            return 0;

        return overhang;
    }

    /// <summary>
    /// Returns the height of the laid out text.
    /// </summary>
    private float GetLayoutHeight(System.Drawing.RectangleF frame)
    {
        ZenbeMex.Math.OfficeMath matrix = bcqf(new ZenbeMex.Math.MathObjectType[] { ZenbeMex.Math.MathObjectType.Matrix });
        MatrixRowNode row = (matrix != null) ? matrix.fhfc() as MatrixRowNode : null;
        // In an enabled matrix row with bcru(), penHeight itself is reset to the full ascent,
        // which changes the field and not just the result.
        if (bcru() && (row != null) && row.Enabled())
            penHeight = bcqz().GetFullAscent();
        // The result is never below bcrb().
        float height = System.Math.Max(penHeight, bcrb());

        if (bcqn() != null)
        {
            // Directly under OMath or OMathPara, a frame taller than twice the font size wins. For
            // example, size 10 and frame height 25 give 25. A zero baseline position instead gives
            // size plus twice the decoration value.
            if (bcqn().bcrt() == ZenbeMex.Math.MathObjectType.OMath ||
                bcqn().bcrt() == ZenbeMex.Math.MathObjectType.OMathPara)
            {
                if (frame.Height > bcqz().GetSize() * 2)
                    height = frame.Height;

                if (bcqz().GetBaselineY() == 0)
                    height = bcqz().GetSize() + bcqz().GetDecoration().dasi() * 2;
            }
        }

        return height;
    }

    private RectangleF AdjustEastAsianRect(RectangleF frame)
    {
        // Uses this element's bcqy(), or the parent's when it is null.
        ZenbeMex.Math.OfficeMath officeMath = bcqy() == null ? bcqn().bcqy() : bcqy();

        bool isEastAsian = false;
        if (officeMath != null)
        {
            // The editing language is read from the document's style defaults under key 390 and
            // tested by two language checks.
            int language = (int)officeMath.Document.Styles.fiwv().eekw(390);
            isEastAsian = EditingLanguageCheck.enaa(language) || EditingLanguageCheck.emzz(language);
        }

        // East Asian text is raised by 15% of the frame height and made 20% taller; other text
        // keeps its top and is 10% shorter. For example, a height of 20 gives top -3 and height
        // 24, or height 18.
        float top = isEastAsian ? frame.Y - frame.Height * 0.15f : frame.Y;

        float height = isEastAsian ? frame.Height * 1.2f : frame.Height * 0.9f;

        RectangleF adjusted = new RectangleF(frame.X, top, frame.Width, height);

        // The top extent is raised to at least 0.95 of the full ascent for East Asian text, or 1.1
        // of the ascent otherwise.
        this.SetContentWidth(System.Math.Max(GetContentWidth(), isEastAsian ? bcqz().GetFullAscent() * 0.95f : bcqz().GetAscent() * 1.1f));
        penHeight = System.Math.Max(penHeight, adjusted.Height);

        return adjusted;
    }

    private GroupShape4 CreateTextShape(string value)
    {
        // Each piece of text is rendered in its own fresh document, with two compatibility options
        // cleared while it is laid out.
        ZenbeMex.Document document = CreateDocument();

        ZenbeMex.Drawing.Shape shape = this.CreateShape(document, value);

        document.FirstSection.Body.FirstParagraph.AppendChild(shape);

        // The shape is rendered here. The optional re-measure and the option restore happen
        // afterwards, so they do not affect what is returned.
        GroupShape4 rendered = GetRenderedShape(shape);

        // Only rendered output is compared; the space adjustment it sets applies to this element's
        // placements.
        if (this.NeedsFarEastLayout(document))
            this.MeasureWithPrevious(rendered, document, shape);

        this.RestoreCompatibility(document);

        return rendered;
    }

    private ZenbeMex.Document CreateDocument()
    {
        ZenbeMex.Document document = bcrc().dksp().fdel(true);

        savedBalanceWidth = document.CompatibilityOptions.BalanceSingleByteDoubleByteWidth;
        // The old values are kept in fields and written back by RestoreCompatibility after
        // rendering.
        document.CompatibilityOptions.BalanceSingleByteDoubleByteWidth = false;

        savedNoSpaceRaiseLower = document.CompatibilityOptions.NoSpaceRaiseLower;
        document.CompatibilityOptions.NoSpaceRaiseLower = false;

        return document;
    }

    private ZenbeMex.Drawing.Shape CreateShape(ZenbeMex.Document document, string value)
    {
        // The text box is page-sized, with no wrapping and zero margins, so the run is laid out on
        // one line starting at the box's corner.
        ZenbeMex.Drawing.Shape shape = CreateTextBox(document);

        PropertyBag4 runProperties = eduw();

        ParagraphFormat3 formatFlags = new ParagraphFormat3();
        formatFlags.cghn(0);
        formatFlags.cghq(0);
        formatFlags.cghe(0);

        ZenbeMex.Paragraph paragraph = new ZenbeMex.Paragraph(document, formatFlags, runProperties);
        // Bold, italic and space-before are cleared at paragraph level; the run keeps the
        // properties returned by eduw().
        paragraph.fhls().Font.Bold = false;
        paragraph.fhls().Font.Italic = false;
        paragraph.ParagraphFormat.SpaceBefore = 0;

        ZenbeMex.Run run = new ZenbeMex.Run(document, value, runProperties);

        paragraph.AppendChild(run);
        shape.AppendChild(paragraph);

        return shape;
    }

    private void RestoreCompatibility(ZenbeMex.Document document)
    {
        // Only a saved true needs writing back, because a saved false already equals the false set
        // by CreateDocument.
        if (savedBalanceWidth)
            document.CompatibilityOptions.BalanceSingleByteDoubleByteWidth = savedBalanceWidth;
        if (savedNoSpaceRaiseLower)
            document.CompatibilityOptions.NoSpaceRaiseLower = savedNoSpaceRaiseLower;
    }

    private void MeasureWithPrevious(GroupShape4 rendered, ZenbeMex.Document document, ZenbeMex.Drawing.Shape shape)
    {
        // Rebuilds the previous text sibling's text as a run with that sibling's properties and
        // inserts it before this run in the same paragraph.
        PropertyBag4 previousProperties = GetPreviousSiblingElement().bcqv();
        ZenbeMex.Run run = new ZenbeMex.Run(document, GetPreviousSiblingElement().GetText(), previousProperties);

        ZenbeMex.Paragraph paragraph = (ZenbeMex.Paragraph)shape.LastChild;
        ZenbeMex.Run lastRun = (ZenbeMex.Run)paragraph.LastChild;

        paragraph.InsertBefore(run, lastRun);

        // The document is laid out again so the combined line can be rendered and compared with
        // this run alone.
        document.fdcs();

        GroupShape4 combined = GetRenderedShape(shape);
        RectangleF textFrame1Size = bcrl().ejfk( rendered);
        RectangleF textFrame2Size = bcrl().ejfk( combined);

        float w1 = textFrame1Size.Width;
        float w2 = textFrame2Size.Width;

        // The previous sibling's own width is its penX, minus the charSpacing it added if it was
        // itself space-adjusted.
        float textFrame1Width = GetPreviousSiblingElement().IsSpaceAdjusted() ? GetPreviousSiblingElement().penX - charSpacing : GetPreviousSiblingElement().penX;
        float x2 = w2 - textFrame1Width - w1;

        // The gap is the combined width minus both separate widths. For example, 30 - 12 - 10 = 8;
        // with charSpacing 4, 8 - 2 > 0, so the adjustment is turned on.
        isSpaceAdjusted = (x2 - charSpacing / 2) > 0;
    }

    private bool NeedsFarEastLayout(ZenbeMex.Document document)
    {
        // Requires far-east layout in the document, a position after the first child, and a
        // previous text sibling. MeasureWithPrevious depends on that sibling being present.
        return document.CompatibilityOptions.UseFELayout && bcrq() > 0 && GetPreviousSiblingElement() != null;
    }

    private static ZenbeMex.Drawing.Shape CreateTextBox( ZenbeMex.Document document)
    {
        // No stroke or fill, so the rendered group contains only the text itself.
        return new ZenbeMex.Drawing.Shape(document)
        {
            Stroked = false,
            Filled = false,
            Width = document.FirstSection.PageSetup.PageWidth,
            Height = document.FirstSection.PageSetup.PageHeight,
            TextBox =
            {
                TextBoxWrapMode = ZenbeMex.Drawing.TextBoxWrapMode.None,
                InternalMarginLeft = 0,
                InternalMarginTop = 0,
                InternalMarginRight = 0,
                InternalMarginBottom = 0
            }
        };
    }

    private void ApplyFontStyle(PropertyBag4 properties)
    {
        if (properties.Italic() || bcrx())
            return;

        if (currentFontName == "Symbol")
        {
            properties.dhbr(BoolValue.bdnh);
            properties.dhbq(BoolValue.bdnh);
            return;
        }

        switch (properties.Ital())
        {
            default:
                return;

            case FontSlant.Italic:
                properties.dhbr(BoolValue.bdni);
                break;

            case FontSlant.Bold:
                properties.dhbq(BoolValue.bdni);
                break;

            case FontSlant.BoldItalic:
                properties.dhbr(BoolValue.bdni);
                properties.dhbq(BoolValue.bdni);
                break;
        }
    }

    private static GroupShape4 GetRenderedShape(ZenbeMex.Drawing.Shape shape)
    {
        // Returns the renderer's group shape, which DrawText and DrawPrime measure and place.
        return shape.GetShapeRenderer().fhqs();
    }

    private float ComputeBaseline()
    {
        // Returns bcsf() mirrored about bcsc(). For example, bcsc 6 and bcsf 4 give 8, and equal
        // values give that value.
        if (bcsf() == bcsc())
            return bcsc();

        return bcsc() * 2 - bcsf();
    }

    private void ConvertToSymbolFont(FontRun fontRun)
    {
        // Remapping happens only when the run font is Symbol and the text is neither literal nor
        // normal text.
        if (fontRun.GetFontName() != "Symbol")
            return;

        if (isLiteral || isNormalText)
            return;

        //  We have a symbol font chosen. Convert everything to private use area of Unicode.
        //  This is necessary because we don't know if we later need to make any corrections
        //  because of sub or super script settings. The TextFrame.Autofit screws these up
        //  and we get magnified characters. So we simply convert directly so we don't
        //  get magnification in the first place.
        //  The other approach is to type the stuff into the frame and then go back
        //  and correct it but that seemed heavy in terms of code.
        //  We just flip everything over to the Symbol font in the first place now
        //  and textframe.Autofit doesn't magnify it.
        System.Text.StringBuilder converted = new System.Text.StringBuilder();
        string source = mathText;
        for (int i = 0; i < source.Length; i++)
        {
            char ch = source[i];
            // Every character goes through the same remap that AppendChar uses, and the result
            // replaces mathText for all later steps.
            GlyphClassifier.entf(converted, ch, fontStyle, extentUnit);
        }

        mathText = converted.ToString();
    }

    protected override bool bcql()
    {
        // Returns true for any text with all borders, unless it is bcrx() text or sits under
        // OMathPara.
        if (!bcrx() && bcqv().HasAllBorders() && bcrt() != ZenbeMex.Math.MathObjectType.OMathPara)
            return true;

        // Also returns true when a far-east font is set by key 235, the slant is not Italic, and
        // that font is an explicit "Symbol" rather than a theme reference.
        if (bcqv().bedl(235) && bcqv().Ital() != FontSlant.Italic)
        {
            ThemeFontReference farEastFont = (ThemeFontReference)bcqv().eekw(235);
            ThemeFontReference defaultFont = ThemeFontReference.FromFlags((PropertyId)131075);
            if (defaultFont.IsThemeReference() && (defaultFont.GetFlags() == (PropertyId)131075) && !farEastFont.IsThemeReference() && (farEastFont.GetName() == "Symbol"))
                return true;
        }

        return base.bcql();
    }

    internal override RectangleF Bounds
    {
        get
        {
            // Outside n-ary ancestors, the stored bounds are returned as they are.
            if (!this.bcqe(new ZenbeMex.Math.MathObjectType[] { ZenbeMex.Math.MathObjectType.NAry }))
                return bcsb();

            // Under an n-ary, the vertical box is rebuilt from the measured extents. For example,
            // ascent 10, contentWidth 12 and contentHeight 3 give top -2 and height 15.
            return new System.Drawing.RectangleF(
                bcsb().X,
                bcqz().GetAscent() - GetContentWidth(),
                bcsb().Width,
                GetContentWidth() + GetContentHeight());
        }
    }

    internal override bool IsCompositeRoot()
    {
        return false;
    }

    internal string GetText()
    {
        return mathText;
    }

    internal void SetText(string value)
    {
        // Called by a preceding sibling's MergeFunctionSeparators to trim leading spaces from this
        // text.
        mathText = value;
    }

    internal bool IsSpaceAdjusted()
    {
        return isSpaceAdjusted;
    }

    internal FontSlant GetFontStyle()
    {
        return fontStyle;
    }

    internal float GetContentWidth()
    {
        return contentWidth;
    }

    internal void SetContentWidth(float value)
    {
        contentWidth = value;
    }

    internal float GetContentHeight()
    {
        return contentHeight;
    }

    internal void SetContentHeight(float value)
    {
        contentHeight = value;
    }

    private MathTextLayout GetPreviousSiblingElement()
    {
        return GetPreviousSibling() as MathTextLayout;
    }

    private FormFieldBase GetPreviousSibling()
    {
        // Without a parent there is never a sibling, and nothing is cached.
        if (bcqn() == null)
            return null;

        if (previousSibling != null)
            return previousSibling;

        // The first child has no previous sibling; otherwise the entry at bcrq() - 1 in the
        // parent's bcqt() is cached.
        if (bcrq() <= 0)
            return null;

        previousSibling = bcqn().bcqt()[bcrq() - 1];
        return previousSibling;
    }

    internal MathTextLayout GetNextSiblingElement()
    {
        return GetNextSibling() as MathTextLayout;
    }

    private FormFieldBase GetNextSibling()
    {
        if (bcqn() == null)
            return null;

        if (nextSibling != null)
            return nextSibling;

        // The last child has no next sibling; otherwise the entry at bcrq() + 1 is cached.
        if (bcrq() == (bcqn().bcqt().Count - 1))
            return null;

        nextSibling = bcqn().bcqt()[bcrq() + 1];
        return nextSibling;
    }

    private bool IsInSuperscript()
    {
        return this.bcqe(new ZenbeMex.Math.MathObjectType[] { ZenbeMex.Math.MathObjectType.SuperscriptPart });
    }

    private bool IsInSubscript()
    {
        return this.bcqe(new ZenbeMex.Math.MathObjectType[] { ZenbeMex.Math.MathObjectType.SubscriptPart });
    }

    private bool IsInFraction()
    {
        return this.bcqe(new ZenbeMex.Math.MathObjectType[] { ZenbeMex.Math.MathObjectType.Fraction });
    }

    private bool IsInMatrixRow()
    {
        // True when the grandparent is a MatrixRowLayout.
        return (bcqn() != null) && (bcqn().bcqn() != null) && (bcqn().bcqn() is MatrixRowLayout);
    }
    private bool IsInNonLastMatrixCell()
    {
        // True in a matrix row with an Array ancestor, when the parent is not the last entry in
        // the grandparent's bcqt().
        return IsInMatrixRow() && (bcqn().bcrq() < bcqn().bcqn().bcqt().Count - 1) &&
            this.bcqe(new ZenbeMex.Math.MathObjectType[] { ZenbeMex.Math.MathObjectType.Array });
    }

    private bool IsInMatrixFraction()
    {
        return IsParentMathGroup() && IsInFraction();
    }

    private bool IsParentMathGroup()
    {
        // Requires a parent with a non-null bcqy() for which bcrd() also holds.
        return (bcqn() != null) && (bcqn().bcqy() != null) && bcqn().bcrd();
    }

    private bool IsInArray()
    {
        // Looks three levels up and checks whether that node's bcqy().fhfc().afrp() is Array.
        return (bcqn() != null) && (bcqn().bcqn() != null) && (bcqn().bcqn().bcqn() != null) && (bcqn().bcqn().bcqn().bcqy().fhfc().afrp() == ZenbeMex.Math.MathObjectType.Array);
    }
}
