/*
 * Estimates the size of text made of styled runs by simulating word wrap. SplitTokens cuts each
 * run of an IBuildContext into tokens, and each token carries the font key of its run. Measure
 * gives each token a width from a throwaway 1x1 GraphicsCanvas and a height from the shared
 * TextMeasurer. It then packs tokens greedily into lines no wider than maxWidth and sums the line
 * heights through ApplyLineSpacing. The entry methods differ only in the spacing rule, the width
 * limit and which Dimensions3 component they return. ResolveSpacing chooses between measuring a
 * context, measuring one font, or passing a given spacing through.
 */
using System;
using System.Collections.Generic;
using ZenbeMex;

internal sealed partial class LineLayout
{
    /// <summary>
    /// Supplies fonts, through fclc().ahau, for token widths and for minimum-font heights.
    /// </summary>
    private readonly ZenbeMex.Document document;
    /// <summary>
    /// Gives the height of a run in a given font; it is called for every measured token and by
    /// ResolveSpacing.
    /// </summary>
    private readonly TextMeasurer measurer;

    internal LineLayout(ZenbeMex.Document document, TextMeasurer measurer)
    {
        this.document = document;
        this.measurer = measurer;
    }

    /// <summary>
    /// Works in priority order: a non-null context is measured with MeasureHeight; otherwise a NaN
    /// spacing falls back to the run height of fontKey; otherwise spacing is returned as given, so
    /// a null context with spacing 14 returns 14.
    /// </summary>
    internal double ResolveSpacing(
      IBuildContext context,
      double maxWidth,
      bool exact,
      double spacing,
      FontKey fontKey)
    {
        if (context != null)
            return this.MeasureHeight(context, maxWidth, exact);
        if (double.IsNaN(spacing))
            return this.measurer.MeasureRun(fontKey, exact);
        return spacing;
    }

    /// <summary>
    /// Uses the Multiple rule with spacing 12, which ApplyLineSpacing turns into a factor of 12 /
    /// 12 = 1, so each line counts at its natural height; returns the cpwg component.
    /// </summary>
    internal double MeasureHeight(IBuildContext context, double maxWidth, bool exact)
    {
        return this.Measure(context, maxWidth, exact, LineSpacingRule.Multiple, 12.0, (ZenbeMex.Font)null).cpwg();
    }

    /// <summary>
    /// Always measures in exact mode; a non-null minFont sets a floor on the last line's height and
    /// gives the height for a context with no tokens.
    /// </summary>
    internal double MeasureHeightWithRule(
      IBuildContext context,
      double maxWidth,
      LineSpacingRule rule,
      double spacing,
      ZenbeMex.Font minFont)
    {
        return this.Measure(context, maxWidth, true, rule, spacing, minFont).cpwg();
    }

    /// <summary>
    /// With double.MaxValue as the width nothing ever overflows, so lines end only at tokens whose
    /// cfkn() is true; AtLeast with 0 keeps natural heights; returns the cpwf component.
    /// </summary>
    internal double MeasureMinHeight(IBuildContext context)
    {
        return this.Measure(context, double.MaxValue, true, LineSpacingRule.AtLeast, 0.0, (ZenbeMex.Font)null).cpwf();
    }

    /// <summary>
    /// Returns Dimensions3 built from the widest line and the total height. lineWidth and
    /// lineHeight hold the words already placed on the current line, wordWidth and wordHeight the
    /// word still being built, and maxLineWidth the widest line seen so far.
    /// </summary>
    private Dimensions3 Measure(
      IBuildContext context,
      double maxWidth,
      bool exact,
      LineSpacingRule rule,
      double spacing,
      ZenbeMex.Font minFont)
    {
        List<LineLayout.TextToken> tokens = LineLayout.SplitTokens(context);
        // No tokens yields zero width and, when minFont is given, that font's height with no line
        // spacing applied.
        if (tokens.Count == 0)
            return new Dimensions3(0.0, minFont == null ? 0.0 : this.GetFontHeight(minFont));
        // Approximate mode narrows the limit, e.g. 200 becomes 200 × 0.9125 − 3 = 179.5; the floor
        // of 1 keeps the limit positive for tiny widths.
        if (!exact)
            maxWidth = Math.Max(maxWidth * 0.9125 - 3.0, 1.0);
        double totalHeight = 0.0;
        double lineHeight = 0.0;
        double lineWidth = 0.0;
        double wordHeight = 0.0;
        double wordWidth = 0.0;
        double runHeight = 0.0;
        double maxLineWidth = 0.0;
        // The bitmap only backs a canvas used for text measurement; both are disposed when
        // measuring ends.
        using (Bitmap2 bitmap = new Bitmap2(1, 1))
        {
            using (GraphicsCanvas canvas = new GraphicsCanvas((IGraphicsSurface)bitmap))
            {
                foreach (LineLayout.TextToken token in tokens)
                {
                    FontKey fontKey = token.cfkk();
                    // Tokens for which MathUtil.efpr of the font size holds are skipped entirely
                    // and add neither width nor height.
                    if (!MathUtil.efpr(fontKey.GetSize()))
                    {
                        string text = token.cfkj();
                        double tokenWidth = 0.0;
                        // Tokens whose cfkn() is true are never measured and keep a width of 0.
                        if (!token.cfkn())
                        {
                            FontBase font = this.document.fclc().ahau(fontKey.GetName(), (float)fontKey.GetSize(), fontKey.ToFontStyle());
                            System.Drawing.SizeF dotsSize = canvas.afct("...", font, int.MaxValue);
                            double dotsWidth = dotsSize.Width * 0.75;
                            double measured;
                            if (token.cfkl())
                            {
                                measured = dotsWidth;
                            }
                            else if (token.cfkm())
                            {
                                // The width here comes from the dots width, the character count
                                // and a fixed factor, not from the token's glyphs.
                                measured = dotsWidth * text.Length * 3.3333;
                            }
                            else
                            {
                                // The text is measured with "..." appended, and the width of "..."
                                // alone is subtracted.
                                measured = canvas.afct(text + "...", font, int.MaxValue).Width - dotsSize.Width;
                                if (!exact)
                                {
                                    // Sizes from 10.9 up shrink by 3% and sizes up to 9.9 grow by
                                    // 3%; sizes in between stay as measured.
                                    if (fontKey.GetSize() >= 10.9)
                                        measured *= 0.97;
                                    if (fontKey.GetSize() <= 9.9)
                                        measured *= 1.03;
                                }
                            }
                            tokenWidth = UnitConverter.dprd(measured);
                        }
                        runHeight = this.measurer.MeasureRun(fontKey, exact);
                        bool lineEmpty = MathUtil.efpg(lineWidth, 0.0);
                        // Tests the placed words, the current word and this token together against
                        // the limit.
                        bool overflows = lineWidth + wordWidth + tokenWidth > maxWidth;
                        bool isBreak = token.cfkl();
                        bool isSeparator = token.cfkn() || token.cfkl() || token.cfko();
                        // A token that does not fit ends the current line before it is placed,
                        // unless it is a cfkl() token or lineEmpty holds.
                        bool wrapLine = !isBreak & overflows && !lineEmpty;
                        // A line also ends after a cfkn() token, or after a cfkl() token that
                        // overflows; in that case the pending word is placed first and the cfkl()
                        // token starts the next line.
                        bool closeLine = token.cfkn() || isBreak & overflows;
                        // True when the current word plus this token cannot fit even on an empty
                        // line, so the token is broken into character pieces below.
                        bool splitWord = !isBreak && wordWidth + tokenWidth > maxWidth;
                        if (wrapLine)
                        {
                            totalHeight += this.ApplyLineSpacing(lineHeight, rule, spacing);
                            lineHeight = 0.0;
                            lineWidth = 0.0;
                        }
                        // Tokens other than cfkl() ones join the current word, which keeps the
                        // tallest run height seen in it.
                        if (!isBreak && !splitWord)
                        {
                            if (runHeight > wordHeight)
                                wordHeight = runHeight;
                            wordWidth += tokenWidth;
                        }
                        // Any separator commits the pending word to the line; a cfko() token has
                        // already joined the word, so its width stays with the text before it.
                        if (!splitWord && isBreak | isSeparator)
                        {
                            if (wordHeight > lineHeight)
                                lineHeight = wordHeight;
                            lineWidth += wordWidth;
                            if (lineWidth > maxLineWidth)
                                maxLineWidth = lineWidth;
                            wordWidth = 0.0;
                            wordHeight = 0.0;
                        }
                        if (closeLine)
                        {
                            totalHeight += this.ApplyLineSpacing(lineHeight, rule, spacing);
                            lineHeight = 0.0;
                            lineWidth = 0.0;
                        }
                        // A cfkl() token goes onto the line by itself, after the word, so its
                        // width counts toward the line but not toward the next word.
                        if (isBreak)
                        {
                            if (isSeparator)
                            {
                                if (runHeight > lineHeight)
                                    lineHeight = runHeight;
                                lineWidth += tokenWidth;
                                if (lineWidth > maxLineWidth)
                                    maxLineWidth = lineWidth;
                            }
                            else
                            {
                                wordWidth = tokenWidth;
                                wordHeight = runHeight;
                            }
                        }
                        if (splitWord)
                        {
                            // Characters are treated as equally wide. With maxWidth 100, an empty
                            // word and a 10-character token 250 wide, each character is 25: two
                            // full lines of 4 characters are added, and the remaining 50 becomes
                            // the current word.
                            int length = text.Length;
                            double charWidth = tokenWidth / length;
                            while (wordWidth + tokenWidth > maxWidth)
                            {
                                int fitCount = (int)((maxWidth - wordWidth) / charWidth);
                                // If nothing fits and efpg(wordWidth, 0.0) holds, one character is
                                // taken anyway; otherwise the pending word goes to a line by
                                // itself and wordWidth becomes 0, so the next pass can take
                                // characters.
                                if (fitCount == 0 && MathUtil.efpg(wordWidth, 0.0))
                                    fitCount = 1;
                                double width = wordWidth + fitCount * charWidth;
                                if (width > maxLineWidth)
                                    maxLineWidth = width;
                                totalHeight += this.ApplyLineSpacing(Math.Max(wordHeight, runHeight), rule, spacing);
                                wordWidth = 0.0;
                                wordHeight = 0.0;
                                tokenWidth -= fitCount * charWidth;
                            }
                            wordWidth = tokenWidth;
                            wordHeight = runHeight;
                        }
                    }
                }
                // The unfinished word merges into the last line, which is added exactly once here
                // even when it is empty.
                if (wordHeight > lineHeight)
                    lineHeight = wordHeight;
                // After a final cfkn() token the empty last line takes runHeight, the height of
                // the most recently measured run.
                if (tokens.Count > 0 && tokens[tokens.Count - 1].cfkn())
                    lineHeight = runHeight;
                // minFont raises only the last line's height.
                if (minFont != null)
                {
                    double fontHeight = this.GetFontHeight(minFont);
                    if (fontHeight > lineHeight)
                        lineHeight = fontHeight;
                }
                if (lineWidth + wordWidth > maxLineWidth)
                    maxLineWidth = lineWidth + wordWidth;
                totalHeight += this.ApplyLineSpacing(lineHeight, rule, spacing);
            }
        }
        return new Dimensions3(maxLineWidth, totalHeight);
    }

    private double GetFontHeight(ZenbeMex.Font font)
    {
        return this.document.fclc().ahau(font.Name, (float)font.Size, font.ffpw()).cfwj();
    }

    /// <summary>
    /// Converts a natural line height into the height the line occupies. Multiple treats spacing as
    /// twelfths, so height 14 with spacing 18 gives 14 × 18 / 12 = 21. Exactly ignores the height,
    /// and AtLeast takes the larger of the two; any other rule throws.
    /// </summary>
    private double ApplyLineSpacing(double height, LineSpacingRule rule, double spacing)
    {
        switch (rule)
        {
            case LineSpacingRule.Multiple:
                return height * spacing / 12.0;
            case LineSpacingRule.Exactly:
                return spacing;
            case LineSpacingRule.AtLeast:
                return Math.Max(height, spacing);
            default:
                throw new ArgumentOutOfRangeException();
        }
    }

    /// <summary>
    /// Tokens never span runs, and each takes its font key from the run's aewr(); "a-b c" gives
    /// "a-", "b", " ", "c".
    /// </summary>
    private static List<LineLayout.TextToken> SplitTokens(IBuildContext context)
    {
        List<LineLayout.TextToken> tokens = new List<LineLayout.TextToken>();
        foreach (IRunNode run in context.ccft())
        {
            // "\r\n" is replaced first so that the pair becomes a single '\r' rather than two
            // breaks.
            string text = run.aews().Replace("\r\n", "\r").Replace("\v", "\r").Replace('\n', '\r');
            int start = 0;
            char previous = '\0';
            for (int index = 0; index < text.Length; ++index)
            {
                switch (text[index])
                {
                    // Any pending text is emitted first, then the break or space becomes a
                    // one-character token of its own.
                    case '\r':
                    case ' ':
                        if (start < index)
                            tokens.Add(new LineLayout.TextToken(text.Substring(start, index - start), run.aewr()));
                        tokens.Add(new LineLayout.TextToken(text.Substring(index, 1), run.aewr()));
                        start = index + 1;
                        break;
                    // A hyphen ends the token and stays on it.
                    case '-':
                        tokens.Add(new LineLayout.TextToken(text.Substring(start, index - start + 1), run.aewr()));
                        start = index + 1;
                        break;
                    default:
                        // A new token starts where the text switches between tab and non-tab
                        // characters, so "ab\t\tc" gives "ab", "\t\t", "c". start < index prevents
                        // an empty token right after a split.
                        if ((text[index] == '\t') != (previous == '\t') && start < index)
                        {
                            tokens.Add(new LineLayout.TextToken(text.Substring(start, index - start), run.aewr()));
                            start = index;
                        }
                        break;
                }
                previous = text[index];
            }
            // The text after the last split becomes the final token.
            if (start < text.Length)
                tokens.Add(new LineLayout.TextToken(text.Substring(start, text.Length - start), run.aewr()));
        }
        return tokens;
    }

    private sealed partial class TextToken
    {
        /// <summary>
        /// Together with font, set once by the constructor and never changed afterwards.
        /// </summary>
        private readonly string text;
        private readonly FontKey font;

        public TextToken(string text, FontKey font)
        {
            this.text = text;
            this.font = font;
        }
    }
}
