/*
 * Estimates a paragraph's laid-out size in points by splitting its references' text into tokens,
 * measuring each token with the font of its reference target, and wrapping tokens into lines
 * within a maximum width. The ResolveSpacing overloads choose the wrap width, the line spacing
 * rule and the paragraph mark font, and then read either the height or the widest line from the
 * shared measuring routine. Words are collected across tokens until a space, line break or hyphen
 * commits them to the current line. Words wider than the line are cut by an average character
 * width.
 */
using System;
using System.Collections.Generic;
using ZenbeMex;

internal sealed partial class ParagraphLayouter
{
    public ParagraphLayouter(Document doc, ParagraphMetrics metrics)
    {
        mDoc = doc;
        mMetrics = metrics;
    }

    /// <summary>
    /// A non-null paragraph is measured with single spacing. Without one, a NaN spacing falls back
    /// to the metrics line height for the target, and any other spacing is returned unchanged.
    /// </summary>
    internal double ResolveSpacing(Paragraph2 para, double maxWidth, bool runsText, double spacing, ReferenceTarget target)
    {
        if (para != null)
        {
            return ResolveSpacing(para, maxWidth, runsText);
        }
        if (double.IsNaN(spacing))
        {
            return mMetrics.GetLineHeight(target, runsText);
        }
        return spacing;
    }

    /// <summary>
    /// Returns the height of a paragraph in points.
    /// </summary>
    internal double ResolveSpacing(Paragraph2 para, double maxWidth, bool runsText)
    {
        // A Multiple rule with a lineSpace of 12 makes GetLineHeight return each line's natural
        // height unchanged, which is single spacing.
        return MeasureParagraph(para, maxWidth, runsText, LineSpacingRule.Multiple, 12, null).GetHeight();
    }

    /// <summary>
    /// Returns the height of a paragraph in points.
    /// </summary>
    internal double ResolveSpacing(Paragraph2 para, double maxWidth, LineSpacingRule rule, double lineSpace, Font paraMarkFont)
    {
        return MeasureParagraph(para, maxWidth, true, rule, lineSpace, paraMarkFont).GetHeight();
    }

    internal double ResolveSpacing(Paragraph2 para)
    {
        // An unlimited width with AtLeast 0 stops wrapping, so the result is the natural width of
        // the longest line. Explicit line breaks still end lines.
        return MeasureParagraph(para, double.MaxValue, true, LineSpacingRule.AtLeast, 0, null).GetWidth();
    }

    private SizeBounds MeasureParagraph(Paragraph2 para, double maxWidth, bool runsText, LineSpacingRule rule, double lineSpace, Font paraMarkFont)
    {
        List<LayoutToken> tokens = GetTextSources(para);
        if (tokens.Count == 0)
        {
            // An empty paragraph has zero width, and its height is the paragraph mark's ascent, or
            // 0 when no mark font is given.
            return new SizeBounds(0, paraMarkFont == null ? 0 : ParagraphMarkHeight(paraMarkFont));
        }
        // Narrows the width when runsText is false, for example 200 becomes 200 * 0.9125 - 3 =
        // 179.5. The result never drops below 1.
        if (!runsText) maxWidth = Math.Max(maxWidth * 0.9125 - 3, 1);

        double height = 0, lineHeight = 0, lineWidth = 0, maxLineWidth = 0;
        //These values are for the word which is being collected
        double wordHeight = 0, wordWidth = 0;
        // Kept outside the loop so that, after it, the last measured token's height can size a
        // trailing empty line.
        double tokenHeight = 0;
        using (Bitmap2 bitmap = new Bitmap2(1, 1))
        using (GraphicsScope graphics = new GraphicsScope(bitmap))
        {
            foreach (LayoutToken token in tokens)
            {
                ReferenceTarget target = token.GetTarget();
                // Tokens whose font size is zero are skipped entirely and add neither width nor
                // height.
                if (MathUtil.IsZero(target.GetFontSize()))
                {
                    continue;
                }
                string text = token.GetText();
                double tokenWidth = 0;
                if (!token.IsLineBreak())
                {
                    FontRun font = mDoc.GetFontProvider().GetFont(target.GetFontName(), (float)target.GetFontSize(), target.GetFontStyle());
                    // A fixed reference string is measured once per token. Its width is subtracted
                    // from each measured word, and 0.75 of it serves as the space width.
                    System.Drawing.SizeF paddingSize = graphics.MeasureText(StringTable.GetString(1247032340), font, int.MaxValue);
                    double spaceWidth = paddingSize.Width * 0.75;
                    double width;
                    if (token.IsSpace())
                    {
                        width = spaceWidth;
                    }
                    else if (token.IsTab())
                    {
                        // A tab counts as about 3.33 space widths for each tab character, so a run
                        // of two tabs is about 6.67 spaces wide.
                        width = spaceWidth * text.Length * 3.3333;
                    }
                    else
                    {
                        width = graphics.MeasureText(text, font, int.MaxValue).Width - paddingSize.Width;
                        if (!runsText)
                        {
                            // Applies only when runsText is false: sizes of 10.9 and above shrink
                            // by 3%, sizes of 9.9 and below grow by 3%, and sizes in between stay
                            // unchanged.
                            if (target.GetFontSize() >= 10.9) width *= 0.97;
                            if (target.GetFontSize() <= 9.9) width *= 1.03;
                        }
                    }
                    tokenWidth = UnitConverter4.Normalize(width);
                }
                tokenHeight = mMetrics.GetLineHeight(target, runsText);

                bool isLineEmpty = MathUtil.AreEqual(lineWidth, 0);
                bool overflows = lineWidth + wordWidth + tokenWidth > maxWidth;
                bool isSpace = token.IsSpace();
                bool endsWord = token.IsLineBreak() || token.IsSpace() || token.EndsWithHyphen();
                // Because & binds tighter than &&, this reads as (not a space and overflowing) and
                // the line is not empty. A non-space token that would overflow a non-empty line
                // closes that line before the pending word is placed.
                bool wrapBefore = !isSpace & overflows && !isLineEmpty;
                // A line break always ends the line after this token. A space ends it only when
                // the space itself overflows.
                bool breakAfter = token.IsLineBreak() || isSpace & overflows;
                // A pending word plus this token that cannot fit even on an empty line is cut into
                // pieces by the loop below instead of being collected.
                bool splitWord = !isSpace && wordWidth + tokenWidth > maxWidth;

                if (wrapBefore)
                {
                    height += GetLineHeight(lineHeight, rule, lineSpace);
                    lineHeight = 0;
                    lineWidth = 0;
                }
                if (!isSpace && !splitWord)
                {
                    if (tokenHeight > wordHeight) wordHeight = tokenHeight;
                    wordWidth += tokenWidth;
                }
                // Spaces, line breaks and hyphen-ending tokens commit the pending word to the
                // line, which updates the line height and the widest line seen.
                if (!splitWord && isSpace | endsWord)
                {
                    if (wordHeight > lineHeight) lineHeight = wordHeight;
                    lineWidth += wordWidth;
                    if (lineWidth > maxLineWidth) maxLineWidth = lineWidth;
                    wordWidth = 0;
                    wordHeight = 0;
                }
                if (breakAfter)
                {
                    height += GetLineHeight(lineHeight, rule, lineSpace);
                    lineHeight = 0;
                    lineWidth = 0;
                }
                // A space is added to the line after any break, so a space that overflows starts
                // the next line.
                if (isSpace)
                {
                    if (tokenHeight > lineHeight) lineHeight = tokenHeight;
                    lineWidth += tokenWidth;
                    if (lineWidth > maxLineWidth) maxLineWidth = lineWidth;
                }
                if (splitWord)
                {
                    //A word wider than the line is broken by characters
                    double charWidth = tokenWidth / text.Length;
                    // For example, with maxWidth 100, no pending word, and a 10-character token
                    // 250 wide: charWidth is 25, so each pass fits 4 characters and emits a line.
                    // The widths go 250 to 150 to 50, and the leftover 50 becomes the pending
                    // word.
                    while (wordWidth + tokenWidth > maxWidth)
                    {
                        int fitCount = (int)((maxWidth - wordWidth) / charWidth);
                        // At least one character is taken when nothing is pending, so the loop
                        // always makes progress even if a single character is wider than the line.
                        if (fitCount == 0 && MathUtil.AreEqual(wordWidth, 0)) fitCount = 1;
                        double fitWidth = wordWidth + fitCount * charWidth;
                        if (fitWidth > maxLineWidth) maxLineWidth = fitWidth;
                        height += GetLineHeight(Math.Max(wordHeight, tokenHeight), rule, lineSpace);
                        wordWidth = 0;
                        wordHeight = 0;
                        tokenWidth -= fitCount * charWidth;
                    }
                    wordWidth = tokenWidth;
                    wordHeight = tokenHeight;
                }
            }
            // Calculate last line
            if (wordHeight > lineHeight) lineHeight = wordHeight;
            // When the text ends in a line break, the empty final line takes that break token's
            // height rather than the heights gathered before it.
            if (tokens.Count > 0 && tokens[tokens.Count - 1].IsLineBreak()) lineHeight = tokenHeight;
            if (paraMarkFont != null)
            {
                double markHeight = ParagraphMarkHeight(paraMarkFont);
                if (markHeight > lineHeight) lineHeight = markHeight;
            }
            // A word still pending at the end counts toward the widest line.
            if (lineWidth + wordWidth > maxLineWidth) maxLineWidth = lineWidth + wordWidth;
            height += GetLineHeight(lineHeight, rule, lineSpace);
        }

        return new SizeBounds(maxLineWidth, height);
    }

    private double ParagraphMarkHeight(Font font)
    {
        return mDoc.GetFontProvider().GetFont(font.Name, (float)font.Size, font.GetFontStyle()).GetFullAscent();
    }

    private double GetLineHeight(double candidate, LineSpacingRule rule, double lineSpace)
    {
        switch (rule)
        {
            case LineSpacingRule.Multiple:
                // lineSpace is in twelfths of the natural height: 12 keeps the height, 18 gives
                // 1.5 times it, and 24 doubles it.
                return candidate * lineSpace / 12;
            case LineSpacingRule.Exactly:
                return lineSpace;
            case LineSpacingRule.AtLeast:
                // AtLeast treats lineSpace as a minimum and Exactly ignores the measured height.
                // Any other rule value throws.
                return Math.Max(candidate, lineSpace);
            default:
                throw new ArgumentOutOfRangeException();
        }
    }

    //Splits the paragraph text into tokens at spaces, line breaks, hyphens and tab boundaries.
    private static List<LayoutToken> GetTextSources(Paragraph2 para)
    {
        int pindex, textStart;
        string text;
        List<LayoutToken> pieces = new List<LayoutToken>();

        // Each reference contributes its own tokens in order, so a token never spans two
        // references. Every piece keeps its reference's target for font lookup.
        foreach (NamedReference lpc in para.GetReferences())
        {
            // A fixed string is replaced, and line feeds become carriage returns so that both end
            // lines the same way.
            text = lpc.GetName().Replace(StringTable.GetString(1247103840), StringTable.GetString(1247027844)).Replace('\n', '\r');
            textStart = 0;
            char prevChar = (char)0;
            for (pindex = 0; pindex < text.Length; pindex++)
            {
                switch (text[pindex])
                {
                    //Split into a separate string whitespace...
                    //... and carriage return characters
                    case ' ':
                    // Pending text is flushed first, then the space or carriage return becomes its
                    // own one-character token.
                    case '\r':
                        if (textStart < pindex)
                        {
                            pieces.Add(new LayoutToken(text.Substring(textStart, pindex - textStart), lpc.GetReference()));
                        }
                        pieces.Add(new LayoutToken(text.Substring(pindex, 1), lpc.GetReference()));
                        textStart = pindex + 1;
                        break;
                    case '-':
                        // The hyphen stays at the end of its token, so "well-known" yields "well-"
                        // and "known".
                        pieces.Add(new LayoutToken(text.Substring(textStart, pindex - textStart + 1), lpc.GetReference()));
                        textStart = pindex + 1;
                        break;
                    default:
                        //...and transition from tab chars to text chars and vice versa
                        if ((text[pindex] == '\t') != (prevChar == '\t'))
                        {
                            if (textStart < pindex)
                            {
                                pieces.Add(new LayoutToken(text.Substring(textStart, pindex - textStart), lpc.GetReference()));
                                textStart = pindex;
                            }
                        }
                        break;
                }
                prevChar = text[pindex];
            }
            //Add an end block if necessary
            if (textStart < text.Length)
            {
                // Whatever remains after the last split point becomes the final token of this
                // reference.
                pieces.Add(new LayoutToken(text.Substring(textStart, (text.Length - textStart)), lpc.GetReference()));
            }
        }
        return pieces;
    }

    private readonly Document mDoc;
    private readonly ParagraphMetrics mMetrics;

    private sealed partial class LayoutToken
    {
        public LayoutToken(string text, ReferenceTarget target)
        {
            mText = text;
            mTarget = target;
        }

        private readonly string mText;
        private readonly ReferenceTarget mTarget;
    }
}
