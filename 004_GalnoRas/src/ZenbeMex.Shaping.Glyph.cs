/*
 * Builds shaped text, either from raw code points (Build) or from a string (CreateFromText), as
 * glyph runs plus two measured sizes. Both paths follow the same order: runs first, then Advance
 * (which reads the runs when no offsets are given), then Bounds, which adds the font's line height
 * to Advance. A run ends when a glyph has a vertical offset that FloatComparer.aswf rejects. The
 * string path also ends a run whenever the fallback font file changes. Supplied offsets replace
 * the font's widths, and the string path also rewrites the caller's offset list in place into bidi
 * visual order.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Text;

internal sealed class ShapedText
{
    private ExportOptions3 runs;
    private System.Drawing.SizeF advance;
    private System.Drawing.SizeF bounds;

    /// <summary>
    /// Gets the shaped text.
    /// </summary>
    public ExportOptions3 Runs() => 
        this.runs;

    private void SetRuns(ExportOptions3 value)
    {
        this.runs = value;
    }

    /// <summary>
    /// Gets the size of the shaped text.
    /// </summary>
    public System.Drawing.SizeF Advance() => 
        this.advance;

    private void SetAdvance(System.Drawing.SizeF value)
    {
        this.advance = value;
    }

    /// <summary>
    /// Gets the size of the shaped text including the line height.
    /// </summary>
    public System.Drawing.SizeF Bounds() => 
        this.bounds;

    private void SetBounds(System.Drawing.SizeF value)
    {
        this.bounds = value;
    }

    /// <summary>
    /// Shapes provided sequence of characters.
    /// </summary>
    public static ShapedText Build(int[] characters, PointFList offsets, RenderSession textShaper)
    {
        var res = new ShapedText();

        // Runs must be set before Advance, and Advance before Bounds, because each setter reads
        // the value the previous step stored.
        res.SetRuns(ShapeGlyphs(characters, offsets, textShaper));
        res.SetAdvance(MeasureAdvance(res.Runs(), offsets));
        res.SetBounds(AddLineHeight(res.Advance(), textShaper.GetRenderContext().cefm()));

        return res;
    }

    private static SizeF AddLineHeight(SizeF size, SizedFont font)
    {
        return new SizeF(size.Width, size.Height + font.GetLineHeight());
    }

    private static SizeF MeasureAdvance(ExportOptions3 text, PointFList offsets)
    {
        // A null offsets list measures from the glyph runs; otherwise only the offsets are
        // measured, ignoring the font widths.
        switch (offsets != null ? 0 : -1)
        {
            case -1:
                return MeasureRuns(text);
            default:
                return MeasureOffsets(offsets);
        }
    }

    private static SizeF MeasureOffsets(PointFList offsets)
    {
        float width = 0;
        float height = 0;

        float currentWidth = 0;
        float currentHeight = 0;
        // Offsets add up and the maximum running total is kept. For (10,0), (5,2), (-3,0) the
        // running widths are 10, 15, 12 and the heights 0, 2, 2, giving 15×2. A negative step
        // never reduces the result.
        for (int i = 0; i < offsets.GetCount(); i++)
        {
            currentWidth += offsets[i].X;
            currentHeight += offsets[i].Y;

            width = Math.Max(width, currentWidth);
            height = Math.Max(height, currentHeight);
        }
        return new SizeF(width, height);
    }

    private static SizeF MeasureRuns(ExportOptions3 text)
    {
        float width = 0;
        float height = 0;

        float currentWidth = 0;
        float currentHeight = 0;
        // The same running-maximum rule as MeasureOffsets, using each run's TotalMeasure and
        // Scale.
        foreach (AnnotatedPage run in text.GetItems())
        {
            currentWidth += run.TotalMeasure();
            currentHeight += run.Scale();

            width = Math.Max(width, currentWidth);
            height = Math.Max(height, currentHeight);
        }
        return new SizeF(width, height);
    }

    private static ExportOptions3 ShapeGlyphs(int[] characters, PointFList offsets, RenderSession textShaper)
    {
        SizedFont font = textShaper.GetRenderContext().cefm();
        EntryIndex cmap = font.GetFontFile().GetGlyphMap();

        var runs = new List<AnnotatedPage>();

        var currentRun = new List<CodePointRun>();
        float currentVerticalOffset = 0;

        bool noGlyphOffsets = true;
        bool noKerning = true;

        var originalTextStringBuilder = new StringBuilder();

        for (int i = 0; i < characters.Length; i++)
        {
            LayoutMetrics glyphMapping = cmap.FindSecondaryOrDefault(characters[i]);
            int glyphId = glyphMapping.GetPosition();
            // A glyph id of 0 is replaced by glyph id 63, and the no-glyph-offsets flag is
            // cleared.
            if (glyphId == 0)
            {
                glyphId = 63;
                noGlyphOffsets = false;
            }

            // The recorded text is built from glyph ids after substitution, not from the input
            // code points.
            originalTextStringBuilder.Append(CodePoints.FromCodePoint(glyphId));

            float glyphWidth = font.GetCharOffset(glyphMapping.GetOriginY());
            float verticalOffset = 0;
            if (offsets != null)
            {
                // When aswe does not hold for the font width and the supplied X, the X wins and
                // kerning is marked present. The offsets list must have at least as many entries
                // as characters, since it is indexed by i.
                if (!FloatComparer.aswe(glyphWidth, offsets[i].X))
                {
                    glyphWidth = offsets[i].X;
                    noKerning = false;
                }
                verticalOffset = offsets[i].Y;
            }

            currentRun.Add(new CodePointRun(new int[] { glyphId }, new Segment[] { CreateSegment(glyphMapping.GetOriginX(), glyphWidth, (short)(font.ToUnits(glyphWidth))) }));

            // The glyph that carries the vertical offset closes the current run, under the
            // previous offset. Its Y then applies to the glyphs after it. With Y values 0, 4, 0
            // (and aswf false for 4), glyphs 0 and 1 form a run at offset 0 and glyph 2 starts a
            // run at offset 4.
            if (!FloatComparer.aswf(verticalOffset))
            {
                runs.Add(new AnnotatedPage(font, currentRun.ToArray(), currentVerticalOffset));
                currentRun.Clear();
                currentVerticalOffset = verticalOffset;
                noKerning = false;
            }
        }

        if (currentRun.Count > 0)
        {
            runs.Add(new AnnotatedPage(font, currentRun.ToArray(), currentVerticalOffset));
        }

        return new ExportOptions3(originalTextStringBuilder.ToString(), font, false, noGlyphOffsets, noKerning, runs);
    }

    /// <summary>
    /// Shapes provided text.
    /// </summary>
    public static ShapedText CreateFromText(string text, bool rightToLeft, PointFList offsets, RenderSession textShaper)
    {
        var glyph = new ShapedText();

        // This uses the same runs, then advance, then bounds order galmeNo.
        glyph.SetRuns(ShapeText(text, textShaper.GetRenderContext().cefm(), offsets, (float)textShaper.GetRenderContext().ceft(), rightToLeft, textShaper));
        glyph.SetAdvance(MeasureAdvance(glyph.Runs(), offsets));
        glyph.SetBounds(AddLineHeight(glyph.Advance(), textShaper.GetRenderContext().cefm()));

        return glyph;
    }

    private static string ReplaceControlCharacters(string text)
    {
        var result = new StringBuilder();
        foreach (int character in new CodePointEnumerator(text))
        {
            // Each control code point becomes exactly one space, so the code point count stays the
            // same and stays aligned with the offsets. For example, "a\tb" becomes "a b".
            result.Append(IsControlCharacter(character) ? " " : CodePoints.FromCodePoint(character));
        }

        return result.ToString();
    }

    private static bool IsControlCharacter(int character)
    {
        // Covers 0x00–0x1F and 0x7F–0x9F inclusive.
        return character >= 0 && character <= 0x1F || character >= 0x7F && character <= 0x9F;
    }

    private static ExportOptions3 ShapeText(string text, SizedFont font, PointFList offsets, float tabWidth, bool rightToLeft, RenderSession textShaper)
    {
        bool noGlyphOffsets = true;
        bool noKerning = true;

        // ApplyBidi also reorders the caller's offsets list in place, so it must run before the
        // loop below reads offsets by position.
        var rewText = ApplyBidi(ReplaceControlCharacters(text), rightToLeft, offsets);
        // Any control character replacement or bidi reordering makes the text differ and clears
        // the no-glyph-offsets flag.
        if (rewText != text)
        {
            noGlyphOffsets = false;
        }

        var runs = new List<AnnotatedPage>();
        var currentRun = new List<CodePointRun>();

        SizedFont lastRun = null;
        float currentVerticalOffset = 0;

        int currentOffset = 0;
        foreach (int character in new CodePointEnumerator(rewText))
        {
            SizedFont currentFont = font;

            // When MatchesCodePoint holds for the base font file, the resource provider is asked
            // for another font. A null answer keeps the base font, and a fallback keeps the base
            // size and style.
            if (CodePointMatching.MatchesCodePoint(character, font.GetFontFile()))
            {
                FontDescriptor2 fallbackFont = textShaper.GetResourceProvider().__ndc79c4ba10c3c36355286142(font.GetFontFile(), character, true);

                if (fallbackFont != null)
                {
                    currentFont = new SizedFont(currentFont.GetFontSize(), currentFont.GetFontStyle(), fallbackFont);
                    noGlyphOffsets = false;
                }
            }

            LayoutMetrics glyphMapping = currentFont.GetFontFile().GetGlyphMap().FindItemOrDefault(character);

            float width = currentFont.GetCharOffset(glyphMapping.GetOriginY());
            float verticalOffset = 0;
            if (offsets != null)
            {
                // Offsets are consumed one per code point of the rewritten text, so the list needs
                // at least that many entries.
                PointF point = offsets[currentOffset++];
                if (!FloatComparer.aswe(width, point.X))
                {
                    width = point.X;
                    noKerning = false;
                }
                verticalOffset = point.Y;
            }
            else if (!FloatComparer.aswf(tabWidth))
            {
                width += tabWidth;
                noKerning = false;
            }

            if (lastRun == null)
            {
                lastRun = currentFont;
            }
            else if (!ReferenceEquals(lastRun.GetFontFile(), currentFont.GetFontFile()))
            {
                runs.Add(new AnnotatedPage(lastRun, currentRun.ToArray(), currentVerticalOffset));
                currentRun.Clear();
                lastRun = currentFont;
                currentVerticalOffset = 0;
            }

            currentRun.Add(new CodePointRun(new int[] { character }, new Segment[] { CreateSegment(glyphMapping.GetOriginX(), width, (short)(currentFont.ToUnits(width))) }));

            if (!FloatComparer.aswf(verticalOffset))
            {
                runs.Add(new AnnotatedPage(lastRun, currentRun.ToArray(), currentVerticalOffset));
                currentRun.Clear();
                // Clearing lastRun makes the next glyph start a fresh run under its own font.
                lastRun = null;
                currentVerticalOffset = verticalOffset;
                noKerning = false;
            }
        }

        if (currentRun.Count > 0)
        {
            runs.Add(new AnnotatedPage(lastRun, currentRun.ToArray(), currentVerticalOffset));
        }

        // The original text and the base font are stored, not the rewritten text or any fallback
        // font.
        return new ExportOptions3(text, font, rightToLeft, noGlyphOffsets, noKerning, runs);
    }

    private static Segment CreateSegment(int glyphIndex, float advanceWidth, short glyphWidth)
    {
        return new ScaledGlyph(glyphIndex, advanceWidth, glyphWidth);
    }

    private static string ApplyBidi(string text, bool rightToLeft, PointFList offsets)
    {
        // Empty input returns at once and leaves the offsets untouched.
        if (!TextUtilities.HasText(text))
        {
            return text;
        }

        PointFList originalOffsets = null;
        if (offsets != null)
        {
            originalOffsets = new PointFList(offsets);
            // The caller's list is copied and then emptied, and it is refilled below in visual
            // order.
            offsets.Clear();
        }

        StringBuilder result = new StringBuilder(text.Length);
        ValueHolder2[] bidiRuns = BidiResolver.ResolveString(text, rightToLeft);
        int i = 0;
        foreach (ValueHolder2 run in bidiRuns)
        {
            StringBuilder stringBuilder = new StringBuilder(run.GetName().Length);
            PointFList virtualRunOffsets = new PointFList(run.GetName().Length);

            foreach (int c in new CodePointEnumerator(run.GetName()))
            {
                // In odd-level runs each code point is prepended, which reverses the run, and
                // characters outside the supplementary range are mapped through BracketMirror.
                // Offsets are prepended the same way so they stay aligned with their characters.
                if (run.IsOdd())
                {
                    int c2 = c;
                    if (!CodePoints.IsSupplementary(c))
                        c2 = BracketMirror.GetMirrorBracket((char)c);

                    stringBuilder.Insert(0, CodePoints.FromCodePoint(c2));
                }
                else
                {
                    stringBuilder.Append(CodePoints.FromCodePoint(c));
                }

                if (offsets != null)
                {
                    PointF currentOffset = originalOffsets[i++];
                    if (run.IsOdd())
                    {
                        virtualRunOffsets.Insert(0, currentOffset);
                    }
                    else
                    {
                        virtualRunOffsets.Add(currentOffset);
                    }
                }
            }

            // With rightToLeft, whole runs are prepended. Runs "ab" (even) and "CD" (odd) give
            // "abDC" left to right and "DCab" right to left.
            if (rightToLeft)
            {
                result.Insert(0, stringBuilder.ToString());
            }
            else
            {
                result.Append(stringBuilder);
            }

            if (offsets != null)
            {
                if (rightToLeft)
                {
                    offsets.InsertRange(0, virtualRunOffsets);
                }
                else
                {
                    offsets.AddRange(virtualRunOffsets);
                }
            }
        }
        return result.ToString();
    }
}
